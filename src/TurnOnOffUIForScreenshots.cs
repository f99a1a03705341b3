using UnityEngine;

public class TurnOnOffUIForScreenshots : MonoBehaviour {

    [SerializeField]
    private GameObject Ui1;
    [SerializeField]
    private GameObject Ui2;
    [SerializeField]
    private GameController gc;

    private int yoyo = 1;


	public void ToggleUI(){
		Ui1.SetActive(!Ui1.activeSelf);
		Ui2.SetActive(!Ui2.activeSelf);
	}

    public void DownGradeStadium() {
        yoyo--;
        if (yoyo < 1) {
            yoyo = 8;
        }
        gc.upgradeController.SetCurrentStadiumPrefab(yoyo);
    }

    public void UpgradeStadium() {
        yoyo++;
        if (yoyo > 8) {
            yoyo = 1;
        }
        gc.upgradeController.SetCurrentStadiumPrefab(yoyo);
    }
}
