/*
 * Keeps the list of managers handed in by AssignAllManagers, marks purchases and answers queries
 * on it. The summed multiplier bonus of owned managers is cached and recomputed only after a
 * purchase or SetManagersToRework sets the dirty flag. AssignAllManagers must be called before any
 * other method, because they all read the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class ManagerController : MonoBehaviour
{

    public void AssignAllManagers(List<ManagerData> _data, GameController _gC)
    {
        allManagers = _data;
        gameController = _gC;
    }

	// Update is called once per frame
	void Update ()
    {
	}

    public void PurchaseManager(ManagerData whichOne)
    {
        whichOne.IsOwned = true;
        hasManagerAmountChanged = true;
        gameController.saveLoadController.SaveData();
    }

    public int GetManagerComboAmount()
    {
        // With owned bonuses of 2 and 3, the first call after a change stores 5, and later calls
        // return 5 without looping until the flag is set again.
        if (hasManagerAmountChanged)
        {
            hasManagerAmountChanged = false;
            totalManagerComboBar = 0;
            for (int i = 0; i < allManagers.Count; i++)
            {
                if (allManagers[i].IsOwned)
                {
                    totalManagerComboBar += allManagers[i].MultiplierBonus;
                }
            }
        }
        return totalManagerComboBar;
    }

    /// <summary>
    /// Use this when IsOwned changes outside PurchaseManager; without it the cached total stays
    /// stale.
    /// </summary>
    public void SetManagersToRework()
    {
        hasManagerAmountChanged = true;
    }

    public ManagerData GetSingleManagerByName(string theirName)
    {
        foreach (ManagerData data in allManagers)
        {
            if (data.Name == theirName)
            {
                return data;
            }
        }
        return null;
    }

    public List<ManagerData> GetAllManagers()
    {
        return allManagers;
    }

    /// <summary>
    /// The list's order decides which manager counts as first; a type whose managers are all owned
    /// does not appear.
    /// </summary>
    public List<ManagerData> GetFirstOfEachUnownedManagerType()
    {
        List<ManagerData> toReturn = new List<ManagerData>();
        List<string> collected = new List<string>();
        foreach (ManagerData data in allManagers)
        {
            if(!collected.Contains(data.Type) && !data.IsOwned)
            {
                toReturn.Add(data);
                collected.Add(data.Type);
            }
        }
        return toReturn;
    }

    public ManagerData GetNextUnownedManagerOfType(string typeOfManager)
    {
        foreach (ManagerData data in allManagers)
        {
            if(data.Type == typeOfManager && !data.IsOwned)
            {
                return data;
            }
        }
        return null;
    }

    private List<ManagerData> allManagers;
    private GameController gameController;

    private int totalManagerComboBar;
    /// <summary>
    /// Starts true so that the first GetManagerComboAmount call computes the sum.
    /// </summary>
    private bool hasManagerAmountChanged = true;
}
