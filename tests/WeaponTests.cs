/*
 * Checks LevelMaster's weapons in scene 2: the two miniguns, the upgrade to double miniguns, the
 * cannon ray, and running out of ammo. Fired holds fire for the given time, checks the active
 * weapon's name, and returns the ammo used counted from 600. Its count is only right for minigun
 * ammo after a fresh start.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using Xunit;

public class WeaponTests
{
    static int Fired(float seconds, string weapon)
    {
        Game.Run("send LevelMaster SignalFireOn", "wait " + seconds, "send LevelMaster SignalFireOff");
        Assert.Equal(weapon, Game.Master.usedWeapon.name);
        return 600 - int.Parse(Game.Text("Ammo"));
    }

    [Fact]
    public void MinigunsFireTwoRoundsAShotAndLowerTheirSensitivityWhileFiring()
    {
        Game.Start(2);
        var controller = Game.Find<FirstPersonController>();
        Game.Run("send LevelMaster SignalFireOn", "wait 0.5");
        // Sensitivity drops to 0.5 while firing and returns to 2 once firing stops.
        Assert.Equal(0.5f, controller.sensitivityX);
        // A wait of 0 stops at once, so the count covers the 0.5 s already fired.
        int used = Fired(0, "Miniguns");
        Assert.Equal(2f, controller.sensitivityX);
        Assert.Equal(10, used);
        // Each ammo used spawns one TurretRound clone.
        Assert.Equal(used, Game.Count("TurretRound(Clone)"));
        var flash = Game.Master.weapons[0].GetComponent<Miniguns>().fireShotDX[0];
        // After stopping, emission is off, and the flash holds half as many particles as ammo
        // used, one per two-round shot.
        Assert.Equal((false, used / 2), (flash.emission.enabled, flash.particleCount));
        // With 590 ammo left, tick 24 of the ammo bar is empty.
        Assert.Equal(Game.Find<UI_GameInfo>().emptyColor, Game.Object("AmmoBar").GetComponentsInChildren<UnityEngine.UI.Image>()[24].color);
        Game.Run("wait 0.5");
        // No ammo is used after firing stops.
        Assert.Equal("590", Game.Text("Ammo"));
    }

    [Fact]
    public void CheckAndSwitchSwitchesWeaponsAndUpgradesMinigunsToDoubleMiniguns()
    {
        Game.Start(2);
        var lm = Game.Master;
        lm.CheckAndSwitch(2);
        Assert.Equal((false, true), (lm.weapons[0].activeSelf, lm.weapons[2].activeSelf));
        // Switching to slot 2 also outlines the cannon icon.
        Assert.True(Game.Object("WeaponIcons").transform.FindChild("Cannon").GetComponent<UnityEngine.UI.Outline>().enabled);
        lm.CheckAndSwitch(0);
        Assert.Equal("Miniguns", lm.usedWeapon.name);
        // A second CheckAndSwitch(0) while the miniguns are already active upgrades them.
        lm.CheckAndSwitch(0);
        Game.Run("wait 0.02");
        // The double miniguns use 20 ammo in 0.5 s, twice the 10 the miniguns use.
        Assert.Equal(20, Fired(0.5f, "DoubleMinigun"));
        Assert.Equal(20, Game.Count("TurretRound(Clone)"));
    }

    [Fact]
    public void CannonRayHurtsEveryEnemyOnItForTwoAmmo()
    {
        Game.Start(2, () => Game.FirstWave(0, 0, 0));
        var near = Game.Spawn("Humvee", 40).GetComponent<HumveeMinigun>();
        var far = Game.Spawn("Humvee", 90).GetComponent<HumveeMinigun>();
        Game.Master.CheckAndSwitch(2);
        // The first short wait lets the switch to the cannon take effect before firing.
        Game.Run("wait 0.04", "send LevelMaster SignalFireOn", "wait 0.04", "send LevelMaster SignalFireOff");
        // One cannon shot takes two ammo, leaving 18 on the Ammo text.
        Assert.Equal("18", Game.Text("Ammo"));
        Assert.InRange(near.health, 1, 70);
        Assert.InRange(far.health, 1, 70);
        // The ray damages both humvees, at z 40 and z 90, and leaves at least two explosions.
        Assert.True(Game.Count("Explosion(Clone)") >= 2);
    }

    [Fact]
    public void NoShotOnceTheAmmoIsOutAndTheOutOfAmmoNoticeShows()
    {
        // Ammo is set to 4 before the first frame, which is enough for two shots of two rounds.
        Game.Start(2, () => Game.Master.minigunAmmo = 4);
        var notice = Game.Object("OutOfAmmo").GetComponent<UnityEngine.UI.Text>();
        Assert.False(notice.enabled);
        Game.Run("send LevelMaster SignalFireOn", "wait 0.4");
        // The text stops at 0, with exactly 4 rounds fired, and the out-of-ammo notice appears.
        Assert.Equal(("0", 4), (Game.Text("Ammo"), Game.Count("TurretRound(Clone)")));
        Assert.True(notice.enabled);
    }
}
