/*
 * Holds the player's soft currency as doubles: a spendable balance plus totals for all time and
 * for this session. Hard currency is held as an int. Store purchases are matched to hard-currency
 * bundles by product id. Soft-currency gains refresh three achievement progress values, and
 * hard-currency spending raises an event with the new balance and the cost.
 */
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine;

public class CurrencyController : MonoBehaviour
{

	public const string hardCurrencySpentEventKey = "HardCurrencySpentEventKey";

	#region Public properties
	public double playerCurrency;
	public double totalCurrencyEver;
	public double totalCurrencyThisSession;

	public int hardCurrency;
    #endregion

    #region Private properties
    private GameController m_GameController;
	private List<HCBundle> hcMetaData; 
    #endregion

    #region Public functions
        
    public void SetData(GameController gameController, List<HCBundle> bundles)
    {
        m_GameController = gameController;
		hcMetaData = bundles;
    }

	public void AddPurchasedProduct(Product product)
	{
		string productId = product.definition.id;
		// The first bundle with a matching product id is credited and the game is saved. An
		// unmatched id adds nothing and skips the save.
		foreach(HCBundle bundle in hcMetaData)
		{
			if(productId.Equals(bundle.ProductID))
			{
				int valueOfPack = bundle.Value;
				AddHardCurrency(valueOfPack);
				// Save the game after we've added content purchased from the store
				m_GameController.saveLoadController.SaveData();
				break;
			}
		}
	}

	void Start()
    {
	}

    private void UpdateCurrencyAchievement()
    {
        // Progress is the current balance as a percentage of one million, one billion and one
        // trillion: 500,000 gives 50, 0.05 and 0.00005. The values are not capped at 100.
        m_GameController.socialController.SetAchievementProgress(3, playerCurrency / 1000000 * 100);
        m_GameController.socialController.SetAchievementProgress(4, playerCurrency / 1000000000 * 100);
        m_GameController.socialController.SetAchievementProgress(5, playerCurrency / 1000000000000 * 100);
    }

    public void AddCurrency(int amountToAdd)
	{
		playerCurrency += amountToAdd;
		totalCurrencyEver += amountToAdd;
		totalCurrencyThisSession += amountToAdd;
        UpdateCurrencyAchievement();
    }

    public void AddCurrency(double amountToAdd)
    {
        playerCurrency += amountToAdd;
        totalCurrencyEver += amountToAdd;
        totalCurrencyThisSession += amountToAdd;
        UpdateCurrencyAchievement();
    }

    public void RemoveCurrency(int amountToRemove)
	{
		// Only the balance is reduced; the all-time and session totals keep counting gains.
		playerCurrency -= amountToRemove;

        // Just to make sure we dont go into -, can only really happen when cheating
		if(playerCurrency < 0)
		{
			playerCurrency = 0;
			Debug.LogError("Currency should never be below 0!");
		}
	}

    public void RemoveCurrency(double amountToRemove)
    {
        playerCurrency -= amountToRemove;

        // Just to make sure we dont go into -, can only really happen when cheating
        if(playerCurrency < 0)
        {
            playerCurrency = 0;
            Debug.LogError("Currency should never be below 0!");
        }
    }

    public bool CheckCurrency(int amountToCheck)
	{
		// The int is compared against the double balance, and an equal amount passes.
		if (playerCurrency >= amountToCheck)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Unlike RemoveHardCurrency, adding raises no event.
	/// </summary>
	public void AddHardCurrency(int amountToAdd)
	{
		hardCurrency += amountToAdd;
	}

	public void RemoveHardCurrency(int amountToRemove)
	{
		// No lower bound is applied here, so callers compare the cost against the balance first,
		// as ClaimInvestorPopup does before calling this.
		hardCurrency -= amountToRemove;
		EventManager.TriggerEvent(hardCurrencySpentEventKey, new EventArgsHardCurrencySpent(hardCurrency, amountToRemove));
	}

	public bool CheckHardCurrency(int amountToCheck)
	{
		if (hardCurrency >= amountToCheck)
		{
			return true;
		}
		else
		{
			return false;
		}
	}



	public double GetCurrentSoftCurrency()
	{
		return playerCurrency;
	}

	public double GetTotalSoftCurrencyThisSession()
	{
		return totalCurrencyThisSession;
	}

	public string GetCurrentSoftCurrencyString()
	{
		return DoubleFormatter.Format(GetCurrentSoftCurrency());
	}

	public string GetTotalSoftCurrencyThisSessionString()
	{
		return DoubleFormatter.Format(GetTotalSoftCurrencyThisSession());
	}

	public double GetTotalSoftCurrencyEver()
	{
		return totalCurrencyEver;
	}

	/// <summary>
	/// These setters overwrite the values directly, with no achievement updates or events.
	/// </summary>
	public void SetCurrentSoftCurrency(double sC)
	{
		playerCurrency = sC;
	}

	public void SetTotalSoftCurrencyEver(double sCE)
	{
		totalCurrencyEver = sCE;
	}

	public void SetTotalSCThisSession(double sCTS)
	{
		totalCurrencyThisSession = sCTS;
	}

	public void SetCurrentHardCurrency(int hC)
	{
		hardCurrency = hC;
	}

	public int GetHardCurrency()
	{
		return hardCurrency;
	}

	public List<HCBundle> GetHCBundles()
	{
		// Returns the same list given to SetData, not a copy.
		return hcMetaData;
	}
    #endregion
}
