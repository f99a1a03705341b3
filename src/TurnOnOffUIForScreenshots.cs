/*
 * Screenshot helpers: one toggle flips two UI objects' active state, and two buttons step the
 * stadium prefab through levels 1 to 8, wrapping past either end.
 */
using UnityEngine;

public class TurnOnOffUIForScreenshots : MonoBehaviour {

    [SerializeField]
    private GameObject Ui1;
    [SerializeField]
    private GameObject Ui2;
    [SerializeField]
    private GameController gc;

    private int stadiumLevel = 1;


	public void ToggleUI(){
		Ui1.SetActive(!Ui1.activeSelf);
		Ui2.SetActive(!Ui2.activeSelf);
	}

    public void DownGradeStadium() {
        stadiumLevel--;
        if (stadiumLevel < 1) {
            // Downgrading from 1 wraps to 8, and upgrading from 8 wraps to 1; counting starts at 1
            // whatever stadium is showing.
            stadiumLevel = 8;
        }
        gc.upgradeController.SetCurrentStadiumPrefab(stadiumLevel);
    }

    public void UpgradeStadium() {
        stadiumLevel++;
        if (stadiumLevel > 8) {
            stadiumLevel = 1;
        }
        gc.upgradeController.SetCurrentStadiumPrefab(stadiumLevel);
    }
}
