/*
 * Runs one level: score, defense points, player health, ammo for each weapon and a sequence of
 * waves spread over spawners. Spawners and enemies report back through ReceiveEvent using string
 * event names; the handler updates counters and the HUD. A wave ends once every enemy counted at
 * its start is destroyed or has survived. The end-of-wave menu then leads to the next StartWave
 * call. Weapons are told apart by comparing usedWeapon's name with the entries of weapons.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LevelMaster : MonoBehaviour
{
    /****Score******/
  public int score;
  public int defensePoints;

    /***Health****/
  public int health;
  public int healthMax;

    /****Wave Section***/
    public Wave[] waves;
    /// <summary>
    /// After StartWave this is 1-based, so the active Wave is waves[currentWave - 1].
    /// </summary>
    public int currentWave;

    private int spawnersNumber;
    private int spawnersDoneSpawning;

    /// <summary>
    /// totalSpawned is set when a wave starts, from the planned counts; totalSpawnedGone counts
    /// destroy and survive events against it.
    /// </summary>
    public int totalSpawned;
    public int totalSpawnedGone;

    public bool isWaveTime;

    public Spawner[] spawners;

    public UI_GameInfo UI;


    /****Ammo Section****/

    public int ammoTicksNumber;

    public int minigunAmmo;
    public int minigunAmmoMax;
    public int doubleMinigunAmmoMax;

    public int rocketsAmmo;
    public int rocketsAmmoMax;

    public int cannonAmmo;
    public int cannonAmmoMax;

    public int mortarAmmo;
    public int mortarAmmoMax;

    private bool isOutOfAmmo;

    /*****Lucky Coins Section *****/
    public int LuckyCoinProb;
    /// <summary>
    /// Bands are cumulative and checked against a roll of 0 to 99; see getLuckyUpgrade.
    /// </summary>
    public int CoinAmmoProb;
    public int CoinDefenseProb;
    public int CoinWeapoProb;
    public GameObject CoinAmmo;
    public GameObject CoinMinigun;
    public GameObject CoinDefense;

    /// <summary>
    /// These hold the last tick count sent to the HUD, so a bar is redrawn only when it drops.
    /// </summary>
    private int lastAmmoTickCount;
    private int lastHealthTickCount;



   
    /*****Weapons *****/

    public GameObject[] weapons;
    /// <summary>
    /// Must have the same name as one entry of weapons, because the ammo and switch logic matches
    /// by name.
    /// </summary>
    public GameObject usedWeapon;

    /// <summary>
    /// StartCoroutine returns at once, so Wait(4) does not delay StartWave; the first wave starts
    /// in this same call.
    /// </summary>
    void Start()
    {
        InitGameVars();
        InitWaves();
        InitSpawners();
        UpdateUI();
        UI.PrintMessage("defend the passage", 3);
        StartCoroutine(Wait(4));
        StartWave();
    }

    private void InitGameVars()
    {
        spawnersNumber = spawners.Length;
        spawnersDoneSpawning = 0;
        totalSpawned = totalSpawnedGone = 0;
        isWaveTime = false;
        currentWave = 0;
        isOutOfAmmo = false;
        ammoTicksNumber = 25;
        // Ticks scale a value to 0..ammoTicksNumber. For example, 60 of 100 ammo gives 25 * 60 /
        // 100 = 15.
        lastAmmoTickCount = ammoTicksNumber * minigunAmmo / minigunAmmoMax;
        lastHealthTickCount = ammoTicksNumber * health / healthMax;
        healthMax = 100;
        
       

        

        

    }

    private void InitWaves()
    {
        waves = gameObject.GetComponentsInChildren<Wave>();
        
    }

    /// <summary>
    /// Gives each spawner its index as id, and that index selects its entry in each Wave's arrays.
    /// </summary>
    private void InitSpawners()
    {
        int id = 0;
        foreach (var spawner in spawners)
        {
            spawner.id = id;
            id++;
        }
    }

    private void UpdateUI()
    {
        UI.UpdateScore(score.ToString());
        UI.UpdateDefensePoints(defensePoints);
        UI.UpdateAmmo(getAmmoForWeaponInUse(), ScaleAmmoForHUD());
        UI.UpdateHealth(health,ScaleHealthForHUD());
        UI.UpdateWave(currentWave + "/" + waves.Length);
        UI.UpdateWeapons( usedWeapon.name, PutAmmosInArray());
        
        
    }

    // Update is called once per frame
    void Update()
    {
        
       
    }

    /// <summary>
    /// The order here is minigun, cannon, rockets, mortar, which is not the order of the weapons
    /// indexes.
    /// </summary>
    private int[] PutAmmosInArray()
    {

        int[] ammos = {minigunAmmo, cannonAmmo, rocketsAmmo, mortarAmmo };
        return ammos;
    }



    /// <summary>
    /// currentWave is incremented before the spawners are signalled, because SignalStartWave reads
    /// waves[currentWave - 1].
    /// </summary>
    public void StartWave()
    {
       
        isWaveTime = true;
        currentWave++;
        SignalStartWave();
        UpdateUI();
        
       
        print("Wave " + currentWave + " started!");
    }

    private void SignalStartWave()
    {
        

        for (int i = 0; i < spawners.Length; i++) 
        {
           

            // Spawner i takes part only if the wave lists more than 0 enemies at index i. Its
            // count is added to totalSpawned at once, before any enemy exists.
            if (waves[currentWave - 1].IsSpawnerInvolved(i))
            {
                spawners[i].StartWave(waves[currentWave - 1].getEnemiesPerWave()[i], waves[currentWave-1].getStartDelays()[i]);
                totalSpawned += (waves[currentWave - 1].getEnemiesPerWave()[i]);
                // The message is printed again for each involved spawner.
                UI.PrintMessage(waves[currentWave - 1].waveStartMessage, 3);
            }
        }
    }

    private void StopWave()
    {
        isWaveTime = false;
    }

    /// <summary>
    /// Only shows a menu and resets the counters; the next wave starts when StartWave is called
    /// again.
    /// </summary>
    private void EndWave()
    {
       
        popEndWaveMenu();
        //reset counters for next wave
        totalSpawned = totalSpawnedGone = 0;

      
    }




    /// <summary>
    /// Dispatches on the event name. Names with no branch, such as "CrateHit", have no effect. For
    /// coin events, units is a weapon index or an amount.
    /// </summary>
    public void ReceiveEvent(string eventType, int units, Transform position)
    {
        if (eventType.Equals("EnemyDestroyed"))
        {
            

            score += units;
            totalSpawnedGone++;
            getLuckyUpgrade(position);
            UI.UpdateScore(score.ToString());
            print( "EnemyDestroyed: " + totalSpawned + " spawned, " + totalSpawnedGone + " gone to hell");
            // For example, with 8 planned enemies, the eighth destroy or survive event ends the
            // wave.
            if (CheckEnemiesGone())
            {
                EndWave();
            }
           

        }
        else if (eventType.Equals("EnemySurvived")){
            defensePoints -= units;
            totalSpawnedGone++;
            UI.UpdateDefensePoints(defensePoints);
            print("EnemySurvived: " + totalSpawned + " spawned, " + totalSpawnedGone + " gone to hell");
            if (CheckEnemiesGone())
            {
                EndWave();
            }

        }
        else if(eventType.Equals("SpawnerDoneSpawning"))
        {
            // The spawned count in units is not used; only the number of spawners reporting
            // counts.
            AddSpawningEnd(units);
            
        }
        else if(eventType.Equals("CoinMinigun"))
        {
            CheckAndSwitch(units);
        }
        else if(eventType.Equals("CoinAmmo"))
        {

            // Index 0 always refills the shared minigun ammo, whatever weapon is in use.
            AddWeaponAmmo(0, units);
            UI.UpdateAmmo(getAmmoForWeaponInUse(), ScaleAmmoForHUD());
            
        }
        else if (eventType.Equals("CoinDefense"))
        {
            defensePoints += units;
            UI.UpdateDefensePoints(defensePoints);
        }
        else if(eventType.Equals("TakeDamage"))
        {

            health -= units;
            UI.UpdateHealth(health, ScaleHealthForHUD());
            CheckHealth();

        }

    }


    /// <summary>
    /// Returns the new tick count only when it is below the last one sent, and -1 otherwise. For
    /// example, with max 500 at 25 ticks, ammo 480 gives 24, then 479 gives 23. lastAmmoTickCount
    /// is shared by all weapons and only ever decreases. Weapons other than the miniguns and the
    /// cannon get 1.
    /// </summary>
    private int ScaleAmmoForHUD()
    {
      
        if (usedWeapon.name.Equals("Miniguns") || usedWeapon.name.Equals("DoubleMinigun"))
        {
            var newAmmoCount = ((ammoTicksNumber * minigunAmmo) / minigunAmmoMax);
            if (newAmmoCount < lastAmmoTickCount)
            {
                lastAmmoTickCount = newAmmoCount;
                return newAmmoCount;
            }
            else
                return -1;
        }
        else if (usedWeapon.name.Equals("Cannon"))
        {
            var newAmmoCount = ((ammoTicksNumber * cannonAmmo )/ cannonAmmoMax);
            if (newAmmoCount < lastAmmoTickCount)
            {
                lastAmmoTickCount = newAmmoCount;
                return newAmmoCount;
            }
            else
                return -1;
        }

        print("scaling error on "+usedWeapon.name);
          return 1;
       
    }

    /// <summary>
    /// Works like the ammo scale. For example, health 50 of 100 gives 12 ticks; a higher count
    /// returns -1.
    /// </summary>
    private int ScaleHealthForHUD()
    {
        var newHealthCount = ((ammoTicksNumber * health)/healthMax);
        if (newHealthCount < lastHealthTickCount)
        {
            lastHealthTickCount = newHealthCount;
            return newHealthCount;
        }
        else
            return -1;
    }
    /// <summary>
    /// Shots pass negative values. For example, -5 with 3 left becomes Max(-5, -3) = -3, leaving 0.
    /// </summary>
    public void UpdateAmmo(int ammo)
    {
        // A shot takes at most what the weapon in use has left.
        CheckAmmoAndUpdate( Mathf.Max(ammo, -getAmmoForWeaponInUse()) );
        UI.UpdateAmmo(getAmmoForWeaponInUse(), ScaleAmmoForHUD());
    }

    /// <summary>
    /// Weapons 0 and 1 share minigunAmmo. If no weapon name matches, nothing changes.
    /// </summary>
    private void UpdateAmmoForWeaponInUse(int units)
    {
        if(isWeaponInUse(0) || isWeaponInUse(1) )
        {
            minigunAmmo += units;
        }else if (isWeaponInUse(2))
        {
            cannonAmmo += units;
        }else if (isWeaponInUse(3))
        {
            rocketsAmmo += units;
        }else if (isWeaponInUse(4))
        {
            mortarAmmo += units;
        }
    }

    private void CheckAmmoAndUpdate(int ammo)
    {
        // The notice shows once the shot leaves no ammo.
        UpdateAmmoForWeaponInUse(ammo);
        if (getAmmoForWeaponInUse() <= 0)
        {
            
            UI.SetOutOfAmmo(true);
            UI.UpdateWeapons(usedWeapon.name, PutAmmosInArray());
        }
        else
        {
            UI.SetOutOfAmmo(false);
            UI.UpdateWeapons(usedWeapon.name, PutAmmosInArray());
        }
    }

    /// <summary>
    /// Indexes other than 0 and 1 pick the pool by the weapon in use, not by index.
    /// </summary>
    private void AddWeaponAmmo(int index, int ammo)
    {
        if (index == 0 || index == 1)
        {
            minigunAmmo += ammo;
        }
        else if (isWeaponInUse(2))
        {
            cannonAmmo += ammo;
        }
        else if (isWeaponInUse(3))
        {
            rocketsAmmo += ammo;
        }
        else if (isWeaponInUse(4))
        {
            mortarAmmo += ammo;
        }
    }

    /// <summary>
    /// Only opens the defeat menu; waves and spawners keep running.
    /// </summary>
    private void CheckHealth()
    {
        if (health <= 0)
            UI.ShowDefeatMenu();
    }

    /// <summary>
    /// Once every spawner has reported, wave time ends. Enemies still alive keep counting toward
    /// EndWave.
    /// </summary>
    private void AddSpawningEnd(int units)
    {
        
        spawnersDoneSpawning++;
        if(spawnersDoneSpawning >= spawnersNumber)
        {
            
            StopWave();
            
        }
    }

    /// <summary>
    /// Bands are cumulative on a roll of 0..99. With 30, 20 and 10, rolls 0-30 give ammo, 31-50
    /// defense, 51-60 weapon, and 61-99 nothing.
    /// </summary>
    private void getLuckyUpgrade(Transform spawnPoint)
    {
        if (IsLucky())
        {
            int result = UnityEngine.Random.Range(0, 100);
            if ( result <= CoinAmmoProb)
            {
                Instantiate(CoinAmmo, spawnPoint.position, spawnPoint.rotation);
            }else if (result - CoinAmmoProb <= CoinDefenseProb)
            {
                print("Coin Defense Generated! ");
                Instantiate(CoinDefense, spawnPoint.position, spawnPoint.rotation);
            }else if (result - CoinAmmoProb - CoinDefenseProb <= CoinWeapoProb)
            {
                print("Coin Weapon Generated! ");
                Instantiate(CoinMinigun, spawnPoint.position, spawnPoint.rotation);
            }
        }
    }

    /// <summary>
    /// The comparison includes the limit itself, so a value of 10 is true for 11 of the 100 rolls.
    /// </summary>
    private bool IsLucky()
    {
        int result = UnityEngine.Random.Range(0, 100);
        if (result <= LuckyCoinProb)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A coin for weapon 0 while weapon 0 is active switches to weapon 1. Any coin for the weapon
    /// already in use does nothing.
    /// </summary>
    public void CheckAndSwitch( int index)
    {
        if (index == 0 && isWeaponInUse(index))
        {
            SwitchToWeapon(1);
        }
        else if ( !isWeaponInUse(index))
        {
            SwitchToWeapon(index);
        }
    }

    private void SwitchToWeapon(int index)
    {
       
        usedWeapon.SetActive(false);
        usedWeapon = weapons[index];
        usedWeapon.SetActive(true);
        UI.UpdateAmmo(getAmmoForWeaponInUse(), ScaleAmmoForHUD());
        UI.UpdateWeapons(usedWeapon.name, PutAmmosInArray());
    }



    /// <summary>
    /// Returns -1 when usedWeapon matches none of indexes 0 to 4.
    /// </summary>
    private int getAmmoForWeaponInUse()
    {
        if (isWeaponInUse(0) || isWeaponInUse(1))
        {
            return minigunAmmo;
        }
        else if (isWeaponInUse(2))
        {
            return cannonAmmo;
        }else if (isWeaponInUse(3))
        {
            return rocketsAmmo;
        }else if (isWeaponInUse(4))
        {
            return mortarAmmo;
        }
        return -1;
    }

    private bool isWeaponInUse(int index)
    {
        if (usedWeapon.name.Equals(weapons[index].name))
            return true;
        return false;
    }

    /// <summary>
    /// Reloads the active scene by name, which restarts this level.
    /// </summary>
    public void GoToNextLevel()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Polls once per frame until the counts match, then runs EndWave.
    /// </summary>
    IEnumerator WaitForEnemiesGone()
    {
        
        while (!CheckEnemiesGone())
        {
            
            yield return null;
        }
        print("Nemici Finiti!");
        EndWave();
    }

    /// <summary>
    /// While currentWave is below the wave count another wave follows; after the last wave the
    /// level-end menu shows.
    /// </summary>
    private void popEndWaveMenu()
    {
        if (currentWave < waves.Length)
        {
            
            UI.ShowWaveEndMenu();
        }
        else {
            
            UI.ShowLevelEndMenu();
        }
    }

    public bool CheckEnemiesGone()
    {
        if(totalSpawned <= totalSpawnedGone)
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Only logs how many objects carry the enemy tags.
    /// </summary>
    public void CheckEnemiesAlive()
    {
        
        var wt = GameObject.FindGameObjectsWithTag("Enemy");
        var at = GameObject.FindGameObjectsWithTag("AirEnemy");

        print("Remaining Enemies: " + wt.Length + " on Ground, " + at.Length + " on Air");


    }

    /// <summary>
    /// SendMessage reaches a method of that name on any component of the active weapon object.
    /// </summary>
    public void SignalFireOn()
    {
        
    usedWeapon.SendMessage("SetFiring");
    }

    public void SignalFireOff()
    {
        
        usedWeapon.SendMessage("StopFiring");
    }

    /// <summary>
    /// Only yields; the caller is not held back.
    /// </summary>
    IEnumerator Wait(int seconds)
    {
        yield return new WaitForSeconds(seconds);
    }
}
