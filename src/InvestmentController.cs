/*
 * Holds the investment and milestone metadata lists and derives income from them. Income for one
 * investment is its total value times its milestone and purchased-upgrade multipliers; the
 * combined total also applies the boost multiplier and is cached until something marks it stale.
 * The milestone helpers read the milestone list in order, treat each investment's entries as
 * ascending by quantity and stop at the first one not yet reached. Other controllers are reached
 * through the GameController passed in.
 */
using UnityEngine;
using System.Collections.Generic;

public class InvestmentController : MonoBehaviour 
{
	/// <summary>
	/// Display-ready strings and progress for one investment's next milestone.
	/// </summary>
	[System.Serializable]
    public struct MilestoneDataForUseInMenus
    {
        public string name;
        public string goal;
        public string amountOfBonus;
        public float goalProgress;
        public string spriteName;
    }

	private List<InvestmentData> allInvestments;
	private List<MilestoneData> allMilestones;
	
	/// <summary>
	/// When true, GetIncomeOfAllInvestments recomputes the total; PurchaseInvestment,
	/// SetInvestmentsToReworkTotals and BuyVeryFirstInvestment set it.
	/// </summary>
	private bool haveInvestmentsChanged = false;
	private double incomeOfAllInvestments = 0;

	private GameController gameController;

	/// <summary>
	/// Stores references to the passed lists, so level changes made here are visible to other
	/// holders of the same lists.
	/// </summary>
	public void AssignAllInvestments(List<InvestmentData> _data, List<MilestoneData> _milestones, GameController _gC)
	{
		allInvestments = _data;
		allMilestones = _milestones;
		gameController = _gC;
	}

	/// <summary>
	/// Multiplies the multipliers of this investment's milestones in list order until one needs a
	/// higher level than the investment has. Milestones at 25 x2, 50 x2 and 100 x3 with level 60
	/// give 4. The product is truncated to int.
	/// </summary>
	public int GetMilestoneBonusAmount(InvestmentData whichInvestment)
	{
        double totesMilestoneBonus = 1;

        for(int i = 0; i < allMilestones.Count; i++)
        {
            if(allMilestones[i].NameOfInvestment == whichInvestment.Name)
            {
                if(allMilestones[i].Quantity <= whichInvestment.level)
                {
                    totesMilestoneBonus *= allMilestones[i].AchievementMultiplier;
                }
                else
                {
                    break;
                }
            }
        }

        return (int) totesMilestoneBonus;
	}

    /// <summary>
    /// For each investment, finds the first milestone in list order that it has not reached and
    /// builds one menu entry. alreadyDone keeps it to one entry per investment, and an investment
    /// past every milestone gets no entry.
    /// </summary>
    public List<MilestoneDataForUseInMenus> GetMilestoneDataForInvestments()
    {
        List<MilestoneDataForUseInMenus> returnList = new List<MilestoneDataForUseInMenus>();
        List<string> alreadyDone = new List<string>();

        for(int i = 0; i < allMilestones.Count; i++)
        {
            foreach(InvestmentData id in allInvestments)
            {
                if(allMilestones[i].NameOfInvestment == id.Name && !alreadyDone.Contains(id.Name) && allMilestones[i].Quantity > id.level)
                {
                    MilestoneDataForUseInMenus neu = new MilestoneDataForUseInMenus();
                    neu.name = LocalisationController.GetString(id.Name);
                    neu.goal = LocalisationController.GetFormattedString("reachLevel", allMilestones[i].Quantity.ToString());
                    neu.goalProgress = gameController.investmentController.GetMilestoneProgressOfInvestment(id);
                    neu.amountOfBonus = "x"+allMilestones[i].AchievementMultiplier;
                    neu.spriteName = id.SpriteName;

                    returnList.Add(neu);
                    alreadyDone.Add(id.Name);
                }
            }
        }

        return returnList;
    }

    /// <summary>
    /// Applies investments_all milestones in list order while every investment's level meets the
    /// quantity, and stops at the first one not met. Each milestone that is met also reports
    /// progress to achievements 7 and 8, and since SpawnMoney calls this every second, those
    /// reports repeat.
    /// </summary>
    public int GetMilestoneBonusAmountForAllInvestmentsBeingAtCertainLevel()
    {
        double totesMilestoneBonus = 1;
        bool shouldThisBeDone = false;

        for(int i = 0; i < allMilestones.Count; i++)
        {
            if(allMilestones[i].NameOfInvestment == "investments_all")
            {
                shouldThisBeDone = true;
                foreach(InvestmentData id in allInvestments)
                {
                    if(id.level < allMilestones[i].Quantity)
                    {
                        shouldThisBeDone = false;
                        break;
                    }
                }

                if(shouldThisBeDone)
                {
                    gameController.socialController.SetAchievementProgress(7, allMilestones[i].Quantity);
                    gameController.socialController.SetAchievementProgress(8, allMilestones[i].Quantity / 10);
                    totesMilestoneBonus *= allMilestones[i].AchievementMultiplier;
                }
                else
                {
                    break;
                }
            }
        }

        return (int) totesMilestoneBonus;
    }

    /// <summary>
    /// Fraction of the way from the previous milestone of the same investment to the next unreached
    /// one. The start is 0 when the entry before belongs to another investment or there is none.
    /// Milestones at 25 and 50 with level 30 give (30 - 25) / (50 - 25) = 0.2.
    /// </summary>
    public float GetMilestoneProgressOfInvestment(InvestmentData whichInvestment)
    {
        int startNumber = 0;
        int endNumber = 0;

        for(int i = 0; i < allMilestones.Count; i++)
        {
            if(allMilestones[i].NameOfInvestment == whichInvestment.Name && allMilestones[i].Quantity > whichInvestment.level)
            {
                if(i == 0)
                {
                    startNumber = 0;
                }
                else
                {
                    if(allMilestones[i - 1].NameOfInvestment != whichInvestment.Name)
                    {
                        startNumber = 0;
                    }
                    else
                    {
                        startNumber = allMilestones[i - 1].Quantity;
                    }
                }
                
                endNumber = allMilestones[i].Quantity;
                
                break;
            }
        }
        
        return ((float)(whichInvestment.level - startNumber) / (float)(endNumber - startNumber));
    }

	/// <summary>
	/// Same product as in GetIncomeOfAllInvestments but without the boost multiplier. It matches by
	/// name, so the object passed in need not be the stored one.
	/// </summary>
	public double GetIncomeOfOneInvestment(InvestmentData whichOne)
	{
		double totalIncomeForOne = 0;

		foreach(InvestmentData id in allInvestments)
		{
			if(id.Name == whichOne.Name)
			{
                double upgradeMult = 1;
				foreach(UpgradeData ud in gameController.upgradeController.GetPurchasedInvestmentUpgrades())
				{
					if(ud.NameOfInvestment == id.Name)
					{
						upgradeMult *= ud.UpgradeMultiplier;
					}
				}

                int milestoneMult = GetMilestoneBonusAmount(id);

                totalIncomeForOne = id.GetTotalValue() * milestoneMult * upgradeMult;
			}
		}

		return totalIncomeForOne;
	}

	public double GetIncomeOfAllInvestments()
	{
		// The total is recomputed only when flagged, so changes to upgrades or boosts show up only
		// after SetInvestmentsToReworkTotals or a purchase sets the flag.
		if(haveInvestmentsChanged)
		{
			double totalIncome = 0;
			
			foreach(InvestmentData id in allInvestments)
			{
                double upgradeMult = 1;
				foreach(UpgradeData ud in gameController.upgradeController.GetPurchasedInvestmentUpgrades())
				{
					if(ud.NameOfInvestment == id.Name)
					{
						upgradeMult *= ud.UpgradeMultiplier;
					}
				}

                int milestoneMult = GetMilestoneBonusAmount(id);

                totalIncome += id.GetTotalValue() * milestoneMult * upgradeMult * gameController.boostsController.GetTotalBoostMultiplier();
			}

			incomeOfAllInvestments = totalIncome;
			haveInvestmentsChanged = false;
		}
		
		return incomeOfAllInvestments;
	}

	/// <summary>
	/// Adds levels, marks the investment owned and flags income for recalculation;
	/// FirstUpgradePostTut fires on every purchase that leaves the level above 1.
	/// </summary>
	public void PurchaseInvestment(InvestmentData whichOne, int amountToPurchase)
	{
		haveInvestmentsChanged = true;
		whichOne.IsOwned = true;
		whichOne.level += amountToPurchase;

        if(whichOne.level > 1)
        {
            EventManager.TriggerEvent("FirstUpgradePostTut", null);
        }
	}

	public void SetInvestmentsToReworkTotals()
	{
		haveInvestmentsChanged = true;
	}

    public InvestmentData GetOneInvestmentByName(string nameOfInvestment)
    {
        foreach(InvestmentData id in allInvestments)
        {
            if(id.Name == nameOfInvestment)
            {
                return id;
            }
        }

        Debug.LogError("You're searching for an investment that doesn't exist");

        return null;
    }

	public List<InvestmentData> GetAllInvestments()
	{
		return allInvestments;
	}

	/// <summary>
	/// Offline earnings: seconds away times cached income, the all-investments milestone bonus,
	/// investor boost, stadium multiplier and manager combo plus one. One hour at income 10, with
	/// every other factor 1 and no manager combo, gives 3600 x 10 = 36000.
	/// </summary>
	public void MakeMoneyFromTimeSpan(System.TimeSpan timeSpent)
	{
		double currencyCreated = 0;
		
		currencyCreated += timeSpent.TotalSeconds * GetIncomeOfAllInvestments() * GetMilestoneBonusAmountForAllInvestmentsBeingAtCertainLevel() * gameController.investorController.GetInvestorBoost() * gameController.upgradeController.GetStadiumUpgradeMultiplier() * (gameController.managerController.GetManagerComboAmount() + 1);

		gameController.currencyController.AddCurrency(currencyCreated);
	}

	/// <summary>
	/// Sets the first listed investment to level 1 directly, without marking it owned or firing the
	/// purchase event.
	/// </summary>
	public void BuyVeryFirstInvestment()
	{
		allInvestments[0].level = 1;
		haveInvestmentsChanged = true;
	}
}
