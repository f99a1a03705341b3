/*
 * Paces fan spawning through two flags. Update starts the Spawner coroutine when no fan is ready
 * and none is being timed. The coroutine waits, then marks a fan ready and counts it. Both flags
 * stay set until Spawned clears them, so only one wait runs at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class FanController:MonoBehaviour
{
    #region Private properties

    List<FanSpawnData> fanData;

    //In represents if its ready to spawn a fan.
    //Out represents if its exausted as a result of just spawning, and will be false at first run.
    private bool readyToSpawn;    
    
    private bool isSpawning;
    private double totalFansSpawned;

	private GameController gameController;
    #endregion

    #region Public functions

    public void SetData(List<FanSpawnData> _fanData, GameController _gC)
    {
		gameController = _gC;
        fanData = _fanData;
    }

    void Update()
    {
        if (!readyToSpawn && !isSpawning)
        {
            StartCoroutine(Spawner());
        }
    }

    public void SetTotalFansSpawned(double totes)
    {
        totalFansSpawned = totes;
    }

    public double GetTotalFansSpawned()
    {
        return totalFansSpawned;
    }

    #region Private functions
    private System.Collections.IEnumerator Spawner()
    {
        isSpawning = true;

        // The delay shrinks as the total combo grows: base 5, multiplier 0.5 and combo 4 give 5 −
        // 2 = 3 seconds.
        yield return new WaitForSeconds((float)(fanData[0].BaseSpawnRate - (gameController.comboController.totalComboLevel 
			* fanData[0].SpawnRateMultiplier)));
                                        
		readyToSpawn = true;
        totalFansSpawned++;
    }
    #endregion

    public bool IsReadyToSpawn()
    {
        return readyToSpawn;
    }

    public void Spawned()
    {
        readyToSpawn = false;
        isSpawning = false;
    }   
    #endregion

}
