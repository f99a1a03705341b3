/*
 * Assigns each player a lasting hard-currency bundle experiment group and exposes that group's
 * experiment data. InitialiseExperiments must run first to store the data list. It draws a
 * weighted group only when none is saved in PlayerPrefs. The current group's entry is then looked
 * up once and cached.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ExperimentsController
{
    const string HardCurrencyGroupPrefsKey = "HCGroup";
    const string HCBundleAreaMetaKey = "HCBundles";

    static List<ExperimentData> experimentData;
    static ExperimentData currentHardCurrencyExperimentData;

    public enum HardCurrencyGroup
    {
        HC1,
        HC2,
        HC3,
        HC4,
        HC5,
        HC6,
    }


    public static void InitialiseExperiments(List<ExperimentData> initExperimentData)
    {
        experimentData = initExperimentData;

        if (!HasHardCurrencyGroupAssigned)
        {
            // Each draw overwrites the saved key, so only the last of the 100 draws is kept.
            for (int i = 0; i < 100; i++)
            {
                AssignHardCurrencyGroup(
                    initExperimentData
                        .Where(e => e.Area == HCBundleAreaMetaKey)
                        .ToList()
                );
            }
        }
    }

    private static void AssignHardCurrencyGroup( List<ExperimentData> hardCurrencyExperiments ) 
    {
        // Weighted pick: each group is listed Weighting times. Weights HC1=3 and HC2=1 give
        // [HC1,HC1,HC1,HC2], a 3-in-4 chance of HC1. An empty list fails at indexing, and Group
        // must name an enum member or Parse throws.
        var groupValues = new List<string>();

        foreach (var experiment in hardCurrencyExperiments) {
            for( int i = 0; i < experiment.Weighting; i++ )
                groupValues.Add( experiment.Group );
        }
        
        var selectedGroup = groupValues[ Random.Range( 0, groupValues.Count ) ];
        var hardCurrencyGroup = (HardCurrencyGroup) System.Enum.Parse( typeof(HardCurrencyGroup), selectedGroup );
        PlayerPrefs.SetInt( HardCurrencyGroupPrefsKey, (int)hardCurrencyGroup );
    }

    public static ExperimentData CurrentHardCurrencyExperimentData 
    {
        get 
        {
            // Single throws unless exactly one HCBundles entry matches the player's group. The
            // result is cached for later reads.
            if( currentHardCurrencyExperimentData == null ) 
            {
                Debug.Log( GetHardCurrencyGroup().ToString() );
                currentHardCurrencyExperimentData = experimentData
                    .Single( e => e.Area == HCBundleAreaMetaKey
                        && e.Group == GetHardCurrencyGroup().ToString()
                    );
            }

            return currentHardCurrencyExperimentData;
        }
    }

    static bool HasHardCurrencyGroupAssigned 
    { 
        get {
            if( PlayerPrefs.HasKey( HardCurrencyGroupPrefsKey ) )
                return true;

            return false;
        }
    }

    static HardCurrencyGroup GetHardCurrencyGroup()
    {
        // GetInt returns 0, which is HC1, when the key is missing.
        return (HardCurrencyGroup)PlayerPrefs.GetInt( HardCurrencyGroupPrefsKey );
    }
}
