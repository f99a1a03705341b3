/*
 * Applies purchased boosts by name. Money boosts credit hard-currency rewards, hat boosts multiply
 * a saved multiplier and then recompute investment totals, and the buy-back boost resets the game
 * for investors. SetData must run before any purchase so the game controller reference is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoostsController : MonoBehaviour
{

	GameController gameController;


	public List<BoostsData> boostsData;
	/// <summary>
	/// This is a product, not a count. It starts at 1 and each hat boost multiplies it, so buying
	/// the 3 and then the 6 boost gives 1 × 3 × 6 = 18.
	/// </summary>
	public double totalBoostsPurchased = 1;

	public void SetData(List<BoostsData> _boostsData, GameController _gC)
	{
		boostsData = _boostsData;
		gameController = _gC;
	}

	public void PurchaseBoost(BoostsData data)
	{
		// Every entry whose name matches runs its effect, so a name listed twice applies twice. A
		// name with no case does nothing.
		foreach (BoostsData boost in boostsData)
		{
			if (boost.BoostName == data.BoostName)
			{
				switch (boost.BoostName)
				{
					case "boosts_bankHolidayName":
						gameController.saveLoadController.GetMoneyFromHCPurchase(1);
						break;
					case "boosts_bankHolidayWeekendName":
						gameController.saveLoadController.GetMoneyFromHCPurchase(3);
						break;
					case "boosts_hatTrickName":
						// The multiplier is changed and saved before investments recompute, so the
						// recalculation runs after the new value is in place.
						AddToTotalBoostsPurchased(3);
						gameController.investmentController.SetInvestmentsToReworkTotals();
						break;
					case "boosts_twoHatsName":
						AddToTotalBoostsPurchased(6);
						gameController.investmentController.SetInvestmentsToReworkTotals();
						break;
					case "boosts_hatsAmazingName":
						AddToTotalBoostsPurchased(12);
						gameController.investmentController.SetInvestmentsToReworkTotals();
						break;
					case "boosts_stockBuyBackName":
						gameController.ResetForInvestors(true);
						break;
					default:
						break;
				}
			}
		}
	}


	public void AddToTotalBoostsPurchased(int amountToAdd)
	{
		totalBoostsPurchased *= amountToAdd;
		gameController.saveLoadController.SaveBoostMultiplier();
	}

	public void SetTotalBoostMultiplier(double multiplier)
	{
		totalBoostsPurchased = multiplier;
	}

	public double GetTotalBoostMultiplier()
	{
		return totalBoostsPurchased;
	}

	/// <summary>
	/// Returns the first buy-back entry's base cost truncated to int. If there is no such entry, it
	/// logs an error and returns 999999999.
	/// </summary>
	public int GetResetCost()
	{
		foreach (BoostsData boost in boostsData)
		{
			if (boost.BoostName == "boosts_stockBuyBackName")
			{
				return (int)boost.BaseCost;
			}
		}

		Debug.LogError("GetResetCost() is not finding a cost");
		return 999999999;
	}
}
