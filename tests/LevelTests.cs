/*
 * Checks LevelMaster's level flow in scene 2: the HUD's start values, wave spawning, the wave-end
 * and level-end panels, the event counts that end waves, the HUD bar colours, pause and restart,
 * and the camera's alpha material. Some tests drive the game with command lines. Others call
 * ReceiveEvent, UpdateAmmo or fields directly and then read the HUD texts.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void WavesSpawnAfterTheirDelayAndEndInTheWaveEndThenTheLevelEndPanel()
    {
        Game.Start(2);
        // Start values are score 0, defense 100, ammo 600, health 100 and wave 1 of 2.
        Assert.Equal(("0", "100", "600", "100", "1/2"),
            (Game.Text("Score"), Game.Text("DefensePoints"), Game.Text("Ammo"), Game.Text("Health"), Game.Text("Wave")));
        Assert.True(Game.Object("Miniguns").GetComponent<Outline>().enabled);
        Assert.False(Game.Object("WeaponIcons").transform.FindChild("Cannon").GetComponent<Outline>().enabled);
        Game.Run("wait 1.9");
        Assert.Equal(0, Game.Count("Humvee(Clone)"));
        Game.Run("wait 0.1");
        // The first humvee appears between 1.9 and 2.0 s after the start.
        Assert.Equal(1, Game.Count("Humvee(Clone)"));

        Game.Run("send LevelMaster SignalFireOn");
        Game.Until(() => Game.Open("WaveEnd"), 10);
        Assert.Equal("200", Game.Text("Score"));
        Assert.False(Game.Open("LevelEnd"));
        // Closing the WaveEnd panel and then sending StartWave moves the wave counter to 2/2.
        Game.Run("send NextWave Toggle WaveEnd", "send LevelMaster StartWave");
        Assert.False(Game.Open("WaveEnd"));
        Assert.Equal("2/2", Game.Text("Wave"));
        Game.Until(() => Game.Open("LevelEnd"), 15);
        // Both waves together give 460, so the second wave adds 260 to the first wave's 200.
        Assert.Equal("460", Game.Text("Score"));

        var master = Game.Master;
        Game.Run("send LevelMaster GoToNextLevel", "wait 0.04");
        Assert.True(master == null);
        // GoToNextLevel destroys the old LevelMaster and reloads build index 2 with score 0 and
        // wave 1/2.
        Assert.Equal((2, "0", "1/2"), (SceneManager.GetActiveScene().buildIndex, Game.Text("Score"), Game.Text("Wave")));
    }

    [Fact]
    public void LevelMasterEventsCountEnemiesUntilTheWaveAndTheLevelEnd()
    {
        Game.Start(2);
        var lm = Game.Master;
        // CrateHit is expected to leave score, defense and the count of gone enemies untouched.
        lm.ReceiveEvent("CrateHit", 1, lm.transform);
        Assert.Equal((0, 100, 0), (lm.score, lm.defensePoints, lm.totalSpawnedGone));
        lm.ReceiveEvent("EnemySurvived", 10, lm.transform);
        Assert.Equal("90", Game.Text("DefensePoints"));
        Assert.False(Game.Open("WaveEnd"));
        lm.ReceiveEvent("EnemyDestroyed", 100, lm.transform);
        Assert.Equal("100", Game.Text("Score"));
        // The panel opens on the second gone enemy, whether it survived or was destroyed.
        Assert.True(Game.Open("WaveEnd"));
        lm.ReceiveEvent("CoinDefense", 20, lm.transform);
        // CoinDefense adds its value: 90 + 20 = 110.
        Assert.Equal("110", Game.Text("DefensePoints"));

        for (int i = 0; i < 2; i++) lm.ReceiveEvent("SpawnerDoneSpawning", 1, null);
        Assert.True(lm.isWaveTime);
        lm.ReceiveEvent("SpawnerDoneSpawning", 1, null);
        // Three SpawnerDoneSpawning events are needed: isWaveTime is still true after two and
        // false after the third.
        Assert.False(lm.isWaveTime);

        Game.Run("send NextWave Toggle WaveEnd", "send LevelMaster StartWave");
        lm.ReceiveEvent("EnemyDestroyed", 200, lm.transform);
        Assert.False(Game.Open("LevelEnd"));
        lm.ReceiveEvent("EnemySurvived", 6, lm.transform);
        // In the last wave, gone enemies open LevelEnd instead of WaveEnd.
        Assert.True(Game.Open("LevelEnd"));
        Assert.False(Game.Open("WaveEnd"));
    }

    [Fact]
    public void HudTicksChangeOnlyWhenTheyDropAndTurnLowThenAlert()
    {
        Game.Start(2);
        var lm = Game.Master;
        var ui = Game.Find<UI_GameInfo>();
        var health = Game.Object("HealthBar").GetComponentsInChildren<Image>();
        lm.ReceiveEvent("TakeDamage", 70, lm.transform);
        Assert.Equal("30", Game.Text("Health"));
        // At 30 health, tick 6 shows the low colour and tick 7 shows empty.
        Assert.Equal(ui.lowLevelColor, health[6].color);
        Assert.Equal(ui.emptyColor, health[7].color);
        lm.ReceiveEvent("TakeDamage", -40, lm.transform);
        // Negative damage leaves tick 7 empty, so the ticks do not refill when the value rises.
        Assert.Equal(ui.emptyColor, health[7].color);
        lm.ReceiveEvent("TakeDamage", 55, lm.transform);
        Assert.Equal(ui.alertColor, health[2].color);
        // A further 55 damage shows the alert colour at tick 2 and empty from tick 3 on.
        Assert.Equal(ui.emptyColor, health[3].color);

        var ammo = Game.Object("AmmoBar").GetComponentsInChildren<Image>();
        lm.UpdateAmmo(-300);
        // At 300 ammo, tick 12 is the first empty one and tick 11 keeps the normal colour.
        Assert.Equal(("300", 12), (Game.Text("Ammo"), System.Array.FindIndex(ammo, t => t.color == ui.emptyColor)));
        Assert.Equal(ui.normalColor, ammo[11].color);
        lm.ReceiveEvent("CoinAmmo", 300, lm.transform);
        Assert.Equal("600", Game.Text("Ammo"));
        // The ammo coin restores the text to 600, but tick 12 stays empty, like the health ticks.
        Assert.Equal(ui.emptyColor, ammo[12].color);
    }

    [Fact]
    public void EscapeAndJoystickButton7TogglePauseRestartRunsTimeAndExitGoesToTheMenu()
    {
        Game.Start(2);
        Game.Run("press Escape");
        Assert.True(Game.Open("PauseMenu"));
        Game.Run("press JoystickButton7");
        Assert.False(Game.Open("PauseMenu"));

        var master = Game.Master;
        // Time is stopped first to show that RestartLevel sets timeScale back to 1.
        Time.timeScale = 0;
        Game.Run("send HUD RestartLevel", "wait 0.02");
        Assert.True(master == null);
        Assert.Equal((2, 1f), (SceneManager.GetActiveScene().buildIndex, Time.timeScale));
        Game.Run("send HUD ExitApplication", "wait 0.02");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MainCameraDrawsItsAlphaQuadAfterEachFrame()
    {
        Game.Start(2);
        var camera = Camera.main.GetComponent<CameraDeAlpha>();
        // The material sits in the private field "mat" and is read by reflection.
        var material = (Material)typeof(CameraDeAlpha).GetField("mat", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(camera);
        Assert.Equal((1, HideFlags.HideAndDontSave), (material.passCount, material.hideFlags));
    }
}
