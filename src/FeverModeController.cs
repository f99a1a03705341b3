using UnityEngine;

/// <summary>
/// Fever mode is initiated when the player has watched
/// a 30 second video ad; The player is rewarded with a 
/// temporaary score multiplier.
/// </summary>
public class FeverModeController : MonoBehaviour 
{
    #region Private properties
    [SerializeField]
    private GameObject feverModeEffectsGO;

	private bool isFeverModeActive;
	private float feverModeTimer;
	private float multiplier = 1;
    #endregion

    #region Public functions

    /// <summary>
    /// Gets a value indicating whether this instance is fever mode active.
    /// Can be used as a save state.
    /// </summary>
    /// <returns><c>true</c> if this instance is fever mode active; otherwise, <c>false</c>.</returns>
    public bool IsFeverModeActive()
	{
		return isFeverModeActive;
	}

	public void SetFeverModeActive(int forHowLong, float _multiplier)
	{
		isFeverModeActive = true;
		feverModeTimer = forHowLong;
		multiplier = _multiplier;

		KickOffFeverMode();
	}

    private void KickOffFeverMode()
    {
        feverModeEffectsGO.SetActive(true);
        SoundManager.StartFeverModeAudio();
    }

    private void CancelFeverMode()
    {
        feverModeEffectsGO.SetActive(false);
        SoundManager.StopFeverModeAudio();
    }

    public float GetFeverModeMultiplier()
	{
		if(IsFeverModeActive())
		{
			return multiplier;
		}
		else
		{
			return 1;
		}
	}
	#endregion

	void Update()
	{
		if(feverModeTimer >= 0 && isFeverModeActive)
		{
			feverModeTimer -= Time.deltaTime;
		}
		else if(isFeverModeActive)
		{
			isFeverModeActive = false;

            CancelFeverMode();
        }
	}

	public int GetActiveTimeRemaining()
	{
		return (int)feverModeTimer;
	}
}
