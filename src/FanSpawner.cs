using UnityEngine;
using System.Collections.Generic;

public class FanSpawner : MonoBehaviour {

    private const int maxFans = 400;

    [SerializeField]
    private GameObject fan;
    [SerializeField]
    private GameController gameController;
    [SerializeField]
    private GameObject parentOfFans;
    private List<GameObject> fansList;

	// Use this for initialization
	void Start () {
        fansList = new List<GameObject>();
	}
	
	// Update is called once per frame
	void Update () {
        if (gameController.fanController.IsReadyToSpawn()) {
            bool isWaypointMoverReady = false;

            //Goes through all the fans in the gameobject list to see if any are ready to move
            for (int x = 0; x < fansList.Count; x++) {
                if(fansList[x] != null && fansList[x].activeSelf == false) {
                    fansList[x].GetComponent<WaypointMover>().Setup();
                    isWaypointMoverReady = true;
                    break;
                }
            }
            //If there aren't any ready in the entire gameobject list, create a new one
            if (!isWaypointMoverReady && fansList.Count < maxFans) {
                GameObject fanTemp = NGUITools.AddChild(parentOfFans, fan);
                fansList.Add(fanTemp);
            }
            gameController.fanController.Spawned();
        } 
	}
}
