/*
 * Drops enemy prefabs at a fixed interval while wave time is on, then reports to the LevelMaster.
 * The LevelMaster starts it with a count and a delay. After the last enemy, StopWave sends
 * "SpawnerDoneSpawning" and resets the count for the next wave.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
    public int id;
    public LevelMaster lm;
    public float enemySpawnInterval;
    public float nextEnemySpawnTime;
    public int enemiesPerWave;
    public bool isWaveTime;
    public int enemiesSpawned;

    private int currentWave;
    public GameObject enemyPrefab;
    // Use this for initialization
    void Awake()
    {
        GetComponent<Renderer>().enabled = false;
        isWaveTime = false;
        enemiesSpawned = 0;
        lm = GameObject.FindGameObjectWithTag("LevelMaster").GetComponent<LevelMaster>();
    }

    // Update is called once per frame
    void Update()
    {

        if (isWaveTime && Time.time >= nextEnemySpawnTime)
        {
            
            SpawnEnemy();

        }

    }

    void SpawnEnemy()
    {
        // Adding the interval to the scheduled time keeps a fixed spacing. After a long stall, one
        // enemy spawns per frame until the schedule catches up.
        nextEnemySpawnTime += enemySpawnInterval;
        // The enemy appears 2 units below the spawner, at its rotation.
        Instantiate(enemyPrefab, new Vector3(this.gameObject.transform.position.x, this.gameObject.transform.position.y - 2, this.gameObject.transform.position.z), this.gameObject.transform.rotation);
        enemiesSpawned++;
        if (enemiesSpawned >= enemiesPerWave)
        {
            
            StopWave();
        }
   }

    /// <summary>
    /// This overload keeps the previous enemiesPerWave and starts at once.
    /// </summary>
    public void StartWave()
    {
        isWaveTime = true;
        nextEnemySpawnTime = Time.time;
    }

    public void StartWave(int toBeSpawned, int startDelay)
    {
        
        isWaveTime = true;
        enemiesPerWave = toBeSpawned;
        // For example, a delay of 3 puts the first spawn 3 seconds after the call.
        nextEnemySpawnTime = Time.time + startDelay;
    }

    public void StopWave()
    {
        isWaveTime = false;
        lm.ReceiveEvent("SpawnerDoneSpawning", enemiesSpawned, null);
        enemiesSpawned = 0;
    }
}
