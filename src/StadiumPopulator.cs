/*
 * Watches the upgrade controller's stadium prefab path every frame and, when it changes to a
 * non-empty value, replaces the shown stadium with a freshly loaded prefab. Update spots the
 * change, caches the new path, raises an upgrade event for every change except the first, and
 * starts a coroutine. The coroutine destroys the old stadium, unloads unused assets, instantiates
 * the new prefab at the old position and moves the blimp onto its foreground panel. The loading
 * overlay stays active from detection until the coroutine's last frames.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
///     This is the grandstands stadium. Populates the content for the parent NGUI panel which will hold it
/// </summary>
public class StadiumPopulator : MonoBehaviour
{
    [SerializeField]
    private GameController gameController;
    string currentStadiumPrefabPath;
    [SerializeField]
    GameObject currentStadium;
    [SerializeField]
    UIWidget tabForHeight;
    [SerializeField]
    NewStadiumPopupHandler newStadiumPopup;
    [SerializeField]
    GameObject loadingHolder;

    Vector3 currentPos;

    [SerializeField]
    BlimpController blimp2;

    /// <summary>
    /// Stays false until the first path arrives, so the initial stadium load raises no upgrade
    /// event.
    /// </summary>
    bool hasInitiallySetStadium;

    public UIPanel currentStadiumForegroundPanel;

    public const string StadiumUpgradeEventKey = "StadiumUpgrade";

    void Start()
    {
        currentStadium.GetComponent<AnchorBasedOnTabHeight>().Setup(tabForHeight);
    }

    // Update is called once per frame
    void Update()
    {
        // Comparing against the cached path means each new path triggers one swap; an empty path
        // leaves the current stadium in place.
        if (gameController.upgradeController.GetStadiumPrefabPath() != currentStadiumPrefabPath &&
            !string.IsNullOrEmpty(gameController.upgradeController.GetStadiumPrefabPath()))
        {
            //sticks a loading circle up behind the screen

            loadingHolder.SetActive(true);

            currentStadiumPrefabPath = gameController.upgradeController.GetStadiumPrefabPath();

            if (hasInitiallySetStadium)
            {
                Debug.Log("Extracting the number");
                // Takes the first run of digits, so a path ending in "Stadium3" gives "3"; the
                // path must contain a digit for the conversion below to succeed.
                string RequiredNumber = Regex.Match(currentStadiumPrefabPath, @"\d+").Value;
                Debug.Log("The number in string format is: " + RequiredNumber);

                int stadiumNumber = Convert.ToInt32(RequiredNumber);


                // Number 2 is treated as the first upgrade and gets its own event with no
                // arguments; every other number is passed along in the event arguments.
                if (stadiumNumber == 2)
                {
                    EventManager.TriggerEvent("FirstStadiumUpgradeEvent", null);
                }
                else
                {
                    EventArgsStadiumUpgrade upgradeArgs = new EventArgsStadiumUpgrade(stadiumNumber);
                    EventManager.TriggerEvent(StadiumUpgradeEventKey, upgradeArgs);
                }
               
            }
            else
            {
                hasInitiallySetStadium = true;
            }
            
            StartCoroutine(WaitFrameBeforeLoading());
        }

    }


    IEnumerator WaitFrameBeforeLoading()
    {

        yield return 0;



        if (currentStadium != null)
        {
            // Keeping the old position lets the new stadium appear in the same place; if there was
            // no stadium, the previous value is reused.
            currentPos = currentStadium.transform.position;
            blimp2.blimpObject.transform.SetParent(this.transform);//we need to detach this from the panel, else it gets destroyed with the current stadium, which BADLY breaks everything
            Destroy(currentStadium);
        }

        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;

        // Runs a few frames after Destroy so the old stadium's assets are no longer referenced and
        // can be freed before the new prefab loads.
        Resources.UnloadUnusedAssets();

        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;

        // The prefab must carry AnchorBasedOnTabHeight and StadiumUIPanelAccessor components,
        // since the next lines read both.
        currentStadium = NGUITools.AddChild(this.gameObject, Resources.Load(currentStadiumPrefabPath) as GameObject);
        currentStadium.transform.position = currentPos;
        currentStadium.GetComponent<AnchorBasedOnTabHeight>().Setup(tabForHeight);
        currentStadiumForegroundPanel = currentStadium.GetComponent<StadiumUIPanelAccessor>().stadiumForegroundPanel;
        newStadiumPopup.gameObject.SetActive(true);
        newStadiumPopup.Setup();

        // Returns the blimp, detached earlier, into the new stadium's foreground panel.
        blimp2.blimpObject.transform.SetParent(currentStadiumForegroundPanel.transform);
        NGUITools.MarkParentAsChanged(currentStadiumForegroundPanel.gameObject);//Make sure the panel actually refreshes to show this

        EventManager.TriggerEvent("stadiumUpgraded", null);

        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;
        yield return 0;
 


        // The overlay is hidden only after ten further frames, giving the new stadium time to
        // settle.
        loadingHolder.SetActive(false);

      
    }
}
