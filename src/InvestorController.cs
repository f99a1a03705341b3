/*
 * Tracks the investors earned by prestige resets and the income boost they give. Reset converts
 * this session's soft currency into new investors, announces the change, then adds them to both
 * the current and lifetime totals.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class InvestorController : MonoBehaviour 
{
    public const string prestigeEventKey = "PrestigeEventKey";
	public InvestorData investorData;
	private double amountOfInvestors;
    private GameController gameController;
    private double totalInvestorsEver = 0;

	public void SetData(List<InvestorData> data, GameController myGameCont)
	{
		// Only the first entry of the list is used.
		investorData = data[0];
		gameController = myGameCont;
	}

    public void SetTotalInvestorsEver(double totes)
    {
        totalInvestorsEver = totes;
    }

    public double GetTotalInvestorsEver()
    {
        return totalInvestorsEver;
    }

	public double GetInvestorMultiplierData()
	{
		return investorData.InvestorMultiplierPercent;
	}

	/// <summary>
	/// Each investor adds InvestorMultiplierPercent percent: 50 investors at 2 give 1 + 50 x 0.02 =
	/// 2.
	/// </summary>
	public double GetInvestorBoost()
	{
		return 1f + amountOfInvestors * (investorData.InvestorMultiplierPercent / 100);
	}

	public double GetAllInvestors()
	{
		return amountOfInvestors;
	}

	public void SetTotalInvestors(double amount)
	{
		amountOfInvestors = amount;
	}

	public double Reset()
    {
        double newInvestors = GetAmountOfInvestorsForReset();

        // The event carries the count before the addition, alongside the newly earned investors.
        EventArgsPrestige args = new EventArgsPrestige(amountOfInvestors, newInvestors);
        EventManager.TriggerEvent(prestigeEventKey, args);

        amountOfInvestors += newInvestors;

        gameController.socialController.SetAchievementProgress(6, 100);
        totalInvestorsEver += newInvestors;

        return amountOfInvestors;
    }

    /// <summary>
    /// Multiplier times the square root of session soft currency over the divisor: 1,000,000 over
    /// 100 with multiplier 1 gives 100.
    /// </summary>
    public double GetAmountOfInvestorsForReset()
    {
        return investorData.Multiplier * Math.Sqrt(gameController.currencyController.GetTotalSoftCurrencyThisSession() / investorData.GetDivisor());
    }
}
