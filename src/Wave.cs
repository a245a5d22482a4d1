/*
 * Holds one wave's plan per spawner. Index i of enemiesPerWave and startDelay belongs to the
 * spawner with id i. LevelMaster reads the arrays when the wave starts.
 */
using UnityEngine;
using System;

public class Wave : MonoBehaviour
{

    public int[] enemiesPerWave;
    public int[] startDelay; 

    public string waveStartMessage;
      void Start()
    {
        if (waveStartMessage == null)
        {
            waveStartMessage = String.Empty;

        }
    }

    // Update is called once per frame
    void Update()
    {

    }

   

    /// <summary>
    /// Returns false for an index beyond the array and for a count of 0 or less.
    /// </summary>
    public bool IsSpawnerInvolved(int spawnerNumber)
    {
        for (int i = 0; i < enemiesPerWave.Length; i++)
        {
            if(i == spawnerNumber)
                if (enemiesPerWave[i] > 0)
                {

                    return true;
                }
        }
        return false;
    }

    public int [] getStartDelays() {

        return startDelay;
    }

    public int[] getEnemiesPerWave()
    {

        return enemiesPerWave;
    }
}
