/// <summary>
/// The tutorial stages that HackyRubbishTutorialMegaExtreme switches the colliders for.
/// </summary>
public enum TutorialState
{
	tapNumbers = 1,
	buyTwo,
	buyThree,
	tapAgain,
	invest,
	other,
	highlightDone,
	complete
}
