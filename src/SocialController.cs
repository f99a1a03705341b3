using System;
using System.Diagnostics;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;
using Newtonsoft.Json;

using Debug = UnityEngine.Debug;

public class SocialController : MonoBehaviour
{
    /// <summary>
    /// This classes method performs a Debug.Log that can be toggled.
    /// The debug code is only included in the Scripting Define Symbols exist
    /// </summary>
    /// <param name="message">Message.</param>
    [Conditional("SOCIAL_DEBUG_LOG")]
    public static void DebugLog(string message)
    {
        Debug.Log("Social Controller: " + message);
    }
    
    /// <summary>
    /// A Dictionary that maps our Ids (the index) to the Google created codes for each achievement on the Google Play Dashboard.
    /// </summary>
    Dictionary<string, string> googlePlayAchievementMap;
    /// <summary>
    /// Dictionary used to map the Google created as strings to an Int Id we can use to query achievements from the social platform. 
    /// </summary>
    Dictionary<string, int> googlePlayAchievementIdMap;
    
    Dictionary<string, IAchievementDescription> achievementDescriptionMap;
    Dictionary<string, Progress> achievementProgressMap;
    
    bool updating = false;
    bool updated = false;
    
    private class Progress
    {
        public string id;
        public IAchievement achievement;
        public double percentage;
        public bool busy;

        public Progress(string identifier)
        {
            this.id = identifier;
        }

        public override string ToString()
        {
            return "id: " + id + " percentage: " + percentage + " busy: " + busy + "achievement==null: " + (achievement == null);
        }
    }

    //AndroidStoreSerializeClass
    AndroidStoreSerializeClass m_CurrentStore;

    private class AndroidStoreSerializeClass
    {
        public string androidStore;
    }
    
    /// <summary>
    /// Map our Ids to the Achievement Ids the google sdk uses. This should be called upon initalization.
    /// There are no specific rules for this - it is up to the developer to create their own mapping.
    /// </summary>
    /// <param name="index">Our 0-based index corresponding to the order items appear in the Achievement Popup.</param>
    /// <param name="googlePlayName">Google name.</param>
    public void SetAchievementMapping(int index, string googlePlayName)
    {
        googlePlayAchievementMap.Add(index.ToString(), googlePlayName);
        googlePlayAchievementIdMap.Add(googlePlayName, index);
    }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// Used to initalize external variables.
    /// </summary>
    protected void Awake()
    {
        // initialize
        achievementProgressMap = new Dictionary<string, Progress>();
        googlePlayAchievementMap = new Dictionary<string, string>();
        googlePlayAchievementIdMap = new Dictionary<string, int>();

        TextAsset billingModeAsset = Resources.Load<TextAsset>("BillingMode");
        m_CurrentStore = JsonConvert.DeserializeObject<AndroidStoreSerializeClass>(billingModeAsset.text);

        if(IsGoogleStore())
        {
            Debug.Log("Android billing store set to Google");
            PlayGamesPlatform.Activate();
        }
        else
        {
            Debug.Log("Android billing store set to Amazon");
            Social.Active = GameCircleSocial.Instance;            
        }
    }

    /// <summary>
    /// Function that returns our current store is google
    /// </summary>
    private bool IsGoogleStore()
    {
        return m_CurrentStore.androidStore.Equals(AndroidStore.GooglePlay.ToString());
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected void Start()
    {
        Social.localUser.Authenticate((success) =>
            {
                if (success)
                {
                    string userInfo = "Username: " + Social.localUser.userName + 
                    "\nUser ID: " + Social.localUser.id;
                    

                    FetchDescriptionMap();
                }
                else
                {
                }
                
            });
    }

    /// <summary>
    /// fetch the achievement descriptions which provide a means to drill down on each achievement
    /// </summary>
    void FetchDescriptionMap()
    {
        Social.LoadAchievementDescriptions((descriptionList) => {
            if (descriptionList.Length > 0)
            {
                // the descriptions are in sync, we are creating a dictionary of achievements from this...
                achievementDescriptionMap = new Dictionary<string, IAchievementDescription >();
                foreach (var description in descriptionList)
                {
                    achievementDescriptionMap.Add(description.id, description);
                }
                UpdateAchievements();
            }
            else
            {
            }
        
        });
    }

    /// <summary>
    /// Gets the current percentage completion for an achievement
    /// </summary>
    /// <param name="id">Our index, based on the order each achivement appears in the achivement popup window.</param>
    Progress GetProgress(string id)
    {
        Progress progress;
        if (!achievementProgressMap.TryGetValue(id, out progress))
        {
            progress = new Progress(id);
            achievementProgressMap.Add(id, progress);
        }
        return progress;
    }
    
    // normally, you can just call ReportProgress
    // however, ReportProgress will fail if IAchievement is not loaded
    // ... so we are double checking that we won't call ReportProgress when the IAchievement has not been loaded
    void UpdateAchievements()
    {
        if (!updating)
        {
            updating = true;
            
            Social.LoadAchievements((achievementList) =>
            {
                foreach (var achievement in achievementList)
                {
                    string id = achievement.id;
                    Progress progress;
                    if (!achievementProgressMap.TryGetValue(id, out progress))
                    {
                        progress = new Progress(id);
                        progress.percentage = achievement.percentCompleted;
                        achievementProgressMap.Add(id, progress);
                    }
                    

                    progress.achievement = achievement;
                }
                updated = true;
                    
                // make sure all reported progress is synchronized
                foreach (var key in achievementProgressMap.Keys)
                {
                    Progress progress = achievementProgressMap[key];
                    ReportProgress(progress);
                }
                updating = false;
            });
        }
    }
    
    /// <summary>
    /// Gets the name of the achievement by calling our mapping. This is later used to identify an Achievement on the social stores.
    /// </summary>
    public bool GetAchievementDescription(string id, out IAchievementDescription description)
    {
        return achievementDescriptionMap.TryGetValue(id, out description);
    }
    
    // report the current progress to the social platform (if needed)
    void ReportProgress(Progress progress)
    {
        if (!updated || progress.busy)
        {
            return;
        }

        string id = progress.id;
        
        bool reportAchievementDescriptionNotFound = (
            progress.achievement == null &&
            achievementDescriptionMap.ContainsKey(progress.id));
        
        bool reportProgressNotMade = (progress.achievement != null &&
            !progress.achievement.completed &&
            progress.percentage != progress.achievement.percentCompleted);
        
        if (reportAchievementDescriptionNotFound  ||
            reportProgressNotMade)
        {
            progress.busy = true;
            

            Social.ReportProgress(id, progress.percentage, (result) =>
            {
                if (progress.achievement == null)
                {
                    UpdateAchievements();
                }
                progress.busy = false;
            });
        }
    }

    /// <summary>
    /// Gets the name of the achievement with the corresponding id
    /// </summary>
    /// <param name="id">Our index, based on the order each achivement appears in the achivement popup window.</param>
    public string GetAchievementName(int id)
    {
        string identifier = id.ToString();
        if(IsGoogleStore())
        {
            identifier = googlePlayAchievementMap[identifier];
        }
        return identifier;
    }    

    /// <summary>
    /// Gets the id of the achievement with the corresponding name
    /// </summary>
    /// <param name="name">Name. (gplay, amazon specific)</param>
    /// <param name="id">Our index, based on the order each achivement appears in the achivement popup window.</param>
    public bool GetAchievementId(string name, out int id)
    {
        if(IsGoogleStore())
        {
            return googlePlayAchievementIdMap.TryGetValue(name, out id);
        }
        else
        {
            return int.TryParse( name, out id);
        }
    }

    /// <summary>
    /// Sets the achievement progress.
    /// </summary>
    /// <param name="id">The Id matches the Achievement Int (it offsets this by 1) i.e. id = 1 + ACHIEVEMENT_RESET_DATA, etc.</param>
    /// <param name="progressPercentage">Progress percentage.</param>
    public void SetAchievementProgress(int id, double progressPercentage)
    {
        string identifier = GetAchievementName(id);
        Progress progress = GetProgress(identifier);
        progress.percentage = progressPercentage;
        ReportProgress(progress);
    }

    /// <summary>
    /// Adds to achievement progress.
    /// </summary>
    /// <param name="id">The Id matches the Achievement Int (it offsets this by 1) i.e. id = 1 + ACHIEVEMENT_RESET_DATA, etc.</param>
    /// <param name="progressPercentageDelta">Progress percentage.</param>
    public void AddAchievementProgress(int id, double progressPercentageDelta)
    {
        string identifier = GetAchievementName(id);
        Progress progress = GetProgress(identifier);
        progress.percentage += progressPercentageDelta;
        ReportProgress(progress);
    }
    
    public List<int> GetAchievements()
    {
        List<int> achievements = new List<int>();
        foreach (var achievement in achievementProgressMap.Keys)
        {
            int index;
            if (GetAchievementId(achievement, out index))
            {
                achievements.Add(index);
            }
        }
        return achievements;
    }

    public double GetAchievementProgress(int id)
    {
        string identifier = GetAchievementName(id);
        return achievementProgressMap[identifier].percentage;
    }

    /// <summary>
    /// Reset Achievements using the social platform sdk.
    /// </summary>
    public void ResetAchievements()
    {
        //Unfortunately, the Google Play SDK doesn't have an option to reset achievements, you can do this manually for testing in the Google Play dashboard
    }
}
