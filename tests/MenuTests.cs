/*
 * Checks the scene 0 main menu and the save file playerInfo.dat. Game.Start points the persistent
 * data path at a fresh temporary folder on every start, so each start begins with no save file.
 * SaveReader derives from PlayerData so a test can call GetResumeData and read the file back.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    class SaveReader : PlayerData
    {
        /// <summary>
        /// Lets a test call GetResumeData on a bare component.
        /// </summary>
        public PlayerVars Read() => GetResumeData();
    }

    static string SaveFile => Path.Combine(Application.persistentDataPath, "playerInfo.dat");

    [Fact]
    public void MenuStartsANewGameContinuesExitsAndAnimatesItsButtons()
    {
        Game.Start(0);
        var shadow = Game.Object("NewGameButton").GetComponent<Shadow>();
        Game.Run("send NewGameButton PushButton");
        Assert.Equal(new Vector2(-2, 2), shadow.effectDistance);
        Game.Run("send NewGameButton ReleaseButton");
        // Pushing shifts the button's shadow to (−2, 2), and releasing restores (1, −1).
        Assert.Equal(new Vector2(1, -1), shadow.effectDistance);

        File.WriteAllText(SaveFile, "{}");
        Game.Run("send MainMenu NewGame", "wait 0.02");
        // NewGame deletes an existing save before loading build index 1.
        Assert.False(File.Exists(SaveFile));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);

        Game.Start(0);
        Game.Run("send MainMenu ContinueGame", "wait 0.02");
        // With no save file in the new folder, ContinueGame loads build index 3.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);

        Game.Start(0);
        Game.Run("send MainMenu Exit");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void SaveGameWritesJsonThatResumeDataReadsBack()
    {
        Game.Start(0);
        Game.Find<MainMenu>().SaveGame(new PlayerVars { resumeLevel = 2, storedCash = 5, storedHealth = 80, storedScore = 420 });
        // The save is JSON, with storedScore written as a numeric property.
        Assert.Contains("\"storedScore\":420", File.ReadAllText(SaveFile));
        var data = new GameObject("Reader").AddComponent<SaveReader>().Read();
        Assert.Equal((2, 5, 80, 420), (data.resumeLevel, data.storedCash, data.storedHealth, data.storedScore));
    }

    [Fact]
    public void ResumeDataIsNullWithoutASaveFileOrWhenItIsNotJson()
    {
        Game.Start(0);
        var reader = new GameObject("Reader").AddComponent<SaveReader>();
        Assert.Null(reader.Read());
        File.WriteAllText(SaveFile, "not json");
        // A missing file and a file that is not JSON both make the read return null.
        Assert.Null(reader.Read());
    }
}
