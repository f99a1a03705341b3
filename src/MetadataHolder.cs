/*
 * Serializable container that holds one metadata list for each data kind, plus five alternative
 * hard-currency bundle lists. SetHardCurrencyBundle chooses one of those five lists by id and
 * exposes it through SelectedHCBundles. SelectedHCBundles stays null until the method is called
 * with an id from 1 to 5.
 */
using System.Collections.Generic;

[System.Serializable]
public class MetadataHolder
{
    public List<InvestmentData> Investment;
    public List<ManagerData> Manager;
    public List<UpgradeData> Upgrade;
    public List<AdvertData> Advert;
    public List<FanSpawnData> FanSpawner;
    public List<TapData> Tap;
    public List<InvestorData> Investors;
    public List<MilestoneData> Milestones;
    public List<BoostsData> Boosts;
    public List<ExperimentData> Experiments;

    /// <summary>
    /// These five sets share HCBundle's fields; each has its own subclass type only so that each
    /// list stays separate.
    /// </summary>
    public List<HCBundle1> HCBundles1;
    public List<HCBundle2> HCBundles2;
    public List<HCBundle3> HCBundles3;
    public List<HCBundle4> HCBundles4;
    public List<HCBundle5> HCBundles5;

    //Specific item to allow us to A/B Test HCBundles
    public List<HCBundle> SelectedHCBundles { get; private set; }

    /// <summary>
    /// An id outside 1 to 5 matches no case and leaves SelectedHCBundles unchanged.
    /// </summary>
    public void SetHardCurrencyBundle(int bundleId)
    {
        switch(bundleId)
        {
            case 1:
            {
                // The JSON round trip turns the subclass list into a new List<HCBundle> of fresh
                // objects, so edits made through SelectedHCBundles do not reach HCBundles1.
                SelectedHCBundles = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HCBundle>>(Newtonsoft.Json.JsonConvert.SerializeObject(HCBundles1));
                break;
            }
            case 2:
            {
                SelectedHCBundles = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HCBundle>>(Newtonsoft.Json.JsonConvert.SerializeObject(HCBundles2));
                break;
            }
            case 3:
            {
                SelectedHCBundles = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HCBundle>>(Newtonsoft.Json.JsonConvert.SerializeObject(HCBundles3));
                break;
            }
            case 4:
            {
                SelectedHCBundles = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HCBundle>>(Newtonsoft.Json.JsonConvert.SerializeObject(HCBundles4));
                break;
            }
            case 5:
            {
                SelectedHCBundles = Newtonsoft.Json.JsonConvert.DeserializeObject<List<HCBundle>>(Newtonsoft.Json.JsonConvert.SerializeObject(HCBundles5));
                break;
            }

        }
    }

}
