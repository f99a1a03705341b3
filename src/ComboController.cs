/*
 * Tracks a tap combo level that rises with taps and decays over time. Each tap adds progress
 * scaled by the fever multiplier and by passive tap upgrades. Once progress passes the level
 * threshold, the level rises. Update drains progress each frame and drops a level when progress
 * reaches zero. The total combo adds the manager controller's combo amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class ComboController : MonoBehaviour
{
    #region Public properties

    public int managerComboLevel;
    public int totalComboLevel;

    public float currentProgressThroughLevel;

    public List<TapData> tapData;

    #endregion

    #region Private properties


    private GameController gameController;
    private int currentComboLevel = 1;
    private double totalTapsEver;
    #endregion

    #region Public functions

    public void AssignData(List<TapData> _tapData, GameController _gC)
    {
        tapData = _tapData;
        gameController = _gC;

        currentProgressThroughLevel = 0f;
        currentComboLevel = 1;
        managerComboLevel = 0;
    }

    public double GetTotalTapsEver()
    {
        return totalTapsEver;
    }

    public void SetTotalTapsEver(double tt)
    {
        totalTapsEver = tt;
    }

    public void TapScreen()
    {
        EventManager.TriggerEvent("tappedScreen", null);
        totalTapsEver++;
        int passiveMultiplier = 1;

        foreach (UpgradeData upgradeData in gameController.upgradeController.GetPassiveTapUpgrades())
        {
            // Each multiplier is cast to int before multiplying, so 1.5 counts as 1.
            passiveMultiplier *= (int)upgradeData.UpgradeMultiplier;    
        }

        currentProgressThroughLevel += gameController.feverModeController.GetFeverModeMultiplier() * passiveMultiplier;

		if(currentProgressThroughLevel > GetTapsForLevel())
		{
            EventManager.TriggerEvent("level2Combo", null);
			currentComboLevel++;

			// From level 3 up, progress restarts at a twentieth of the new threshold, using
			// integer division: a threshold of 40 gives 2.
			if(currentComboLevel>2)
			{
				currentProgressThroughLevel = GetTapsForLevel() / 20;
			}else{
				currentProgressThroughLevel = 1;
			}		
		}

        SoundManager.PlayTapSound();
    }

	public int GetTapsForLevel()
	{
		// The threshold grows geometrically: base 10, multiplier 2 and level 3 give 10 × 2² = 40
		// taps.
		return (int)(tapData[0].BaseTapsForNextLevel * Mathf.Pow(tapData[0].TapsForNextLevelMultiplier, currentComboLevel - 1));
	}

	public float GetDecayRate()
	{
		// The drain per second is DecayRate percent of the threshold: 40 taps at rate 5 drain 2
		// per second.
		return GetTapsForLevel() / 100f * tapData[0].DecayRate;
	}

	void Update()
	{
		if (currentProgressThroughLevel <= 0)
		{
			DealWithLevelDecrement();
		}
		else
		{
			currentProgressThroughLevel -= GetDecayRate() * Time.deltaTime;
		}

		managerComboLevel = gameController.managerController.GetManagerComboAmount();
		totalComboLevel = managerComboLevel + currentComboLevel;
	}

	public void SetComboBarLevelTo1()
	{
		currentProgressThroughLevel = 0;
		currentComboLevel = 1;
		managerComboLevel = 0;
	}
	
	private void DealWithLevelDecrement()
	{
		// The thresholds below use the already lowered level. Above level 3, progress refills to
		// 95% of the threshold; at levels 2–3 it refills to one short of the threshold. At level 1
		// the clamp keeps zero progress, so Update repeats this every frame while idle.
		currentComboLevel--;

		if(currentComboLevel < 1)
		{
			currentComboLevel = 1;
			currentProgressThroughLevel = 0;
		}else
			if(currentComboLevel > 3)
			{
				currentProgressThroughLevel = GetTapsForLevel() - (GetTapsForLevel() / 20);
			}else{
				currentProgressThroughLevel = GetTapsForLevel() - 1;
			}
	}

	public void ResetCurrentComboLevel()
	{
		currentComboLevel = 1;
		currentProgressThroughLevel = 0;
	}

	void OnApplicationPause(bool pause) {
		if (!pause) ResetCurrentComboLevel();
	}
	#endregion
}
