/*
 * Saves and loads PlayerVars as JSON in a single file under Application.persistentDataPath. The
 * file name starts with a slash, so it joins the path directly.
 */
using UnityEngine;
using System;
using System.IO;


public class PlayerData : MonoBehaviour
{
    private string playerInfoFileName = "/playerInfo.dat";  
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }



    protected bool IsFileOnDisk()
    {
        return File.Exists(Application.persistentDataPath + playerInfoFileName);
    }

    protected void DeletePlayerInfo()
    {
        File.Delete(Application.persistentDataPath + playerInfoFileName);
    }


    /// <summary>
    /// Returns null when there is no file or when JsonUtility throws ArgumentException on bad JSON.
    /// </summary>
    protected PlayerVars GetResumeData()
    {
        if (IsFileOnDisk())
        {

        string json = File.ReadAllText(Application.persistentDataPath + playerInfoFileName);
        try
        {
            PlayerVars data = JsonUtility.FromJson<PlayerVars>(json);
            return data;
        }
        catch (ArgumentException)
        {
            return null;
        }
        }
        else
            return null;
    }

    public void SaveGame(PlayerVars data)
    {
        print("Saving Player Data into: " + Application.persistentDataPath + playerInfoFileName);
        File.WriteAllText(Application.persistentDataPath + playerInfoFileName, JsonUtility.ToJson(data));
    }

 
}

/// <summary>
/// JsonUtility serializes only these public fields.
/// </summary>
[Serializable]
public class PlayerVars
{
    public int resumeLevel;
    public int storedCash;
    public int storedHealth;
    public int storedScore;

}
