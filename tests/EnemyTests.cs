/*
 * Checks enemy behaviour in scene 2: humvee driving and arrival, helicopter flight, humvee and
 * tank fire on the base, turret fire destroying a humvee, and the lucky crate. Each test starts a
 * fresh game through Game.Start, usually with a first wave of one humvee. It then steps game time
 * with wait commands or Game.Until and checks positions, HUD texts and spawned clones.
 */
using UnityEngine;
using Xunit;

public class EnemyTests
{
    [Fact]
    public void HumveeDrivesToTheTargetAndCostsDefenceWhileTheHelicopterFliesWithItsRotorTurning()
    {
        Game.Start(2, () => Game.FirstWave(1, 0, 0));
        var humvee = Game.Object("Humvee(Clone)");
        float z = humvee.transform.position.z;
        Game.Run("wait 1");
        // Over one second the humvee's z drops by about 8, so the test expects a speed near 8
        // units per second toward lower z.
        Assert.InRange(z - humvee.transform.position.z, 7.5f, 8.5f);
        var agent = humvee.GetComponent<NavMeshAgent>();
        Game.Until(() => agent.remainingDistance <= agent.stoppingDistance, 12);
        // Two fixed steps in one frame, as the engine runs them after a long frame.
        humvee.SendMessage("FixedUpdate");
        humvee.SendMessage("FixedUpdate");
        // Unity destroys objects at the end of a frame, so one short wait is needed before the
        // null check.
        Game.Run("wait 0.02");
        Assert.True(humvee == null);
        // The humvee that reached its target takes DefensePoints from 100 to 90.
        Assert.Equal("90", Game.Text("DefensePoints"));

        // The third spawner is started directly, and the test then expects a helicopter clone from
        // it.
        Game.Master.spawners[2].StartWave(1, 0);
        Game.Run("wait 0.1");
        var rotor = Game.Object("Helicopter(Clone)").transform.FindChild("Rotor");
        var turn = rotor.localRotation;
        z = rotor.position.z;
        Game.Run("wait 1");
        // About 10 units of z per second, with the rotor's local rotation changing at the same
        // time.
        Assert.InRange(z - rotor.position.z, 9.5f, 10.5f);
        Assert.NotEqual(turn, rotor.localRotation);
    }

    [Fact]
    public void HumveeTargetsTheBaseAndItsRoundsLowerHealthAndFlashTheHitMarker()
    {
        Game.Start(2, () => Game.FirstWave(1, 0, 0));
        var marker = Game.Object("HitMarker").GetComponent<MeshRenderer>();
        Game.Until(() => Game.Text("Health") != "100", 12);
        // The first humvee round costs the base 5 health.
        Assert.Equal("95", Game.Text("Health"));
        Assert.Equal(Game.Object("Base").transform, Game.Find<HumveeMinigun>().target);
        Assert.True(marker.enabled);
        Game.Run("wait 0.6");
        // The hit marker switches off again within 0.6 s.
        Assert.False(marker.enabled);
    }

    [Fact]
    public void TankRayShotsHitTheBaseUntilDefeatStopsTime()
    {
        Game.Start(2, () =>
        {
            Game.FirstWave(0, 1, 0);
            // Health is lowered before the first frame so the tank can bring it below zero within
            // this test's time limits.
            Game.Master.health = 35;
        });
        Game.Until(() => Game.Text("Health") != "35", 17);
        // Each tank hit costs 10: one hit makes 35 into 25, and four hits make it −5 when Defeat
        // opens.
        Assert.Equal("25", Game.Text("Health"));
        Assert.False(Game.Open("Defeat"));
        Game.Until(() => Game.Open("Defeat"), 7);
        // Defeat also sets Time.timeScale to 0, which halts further game time.
        Assert.Equal(("-5", 0f), (Game.Text("Health"), Time.timeScale));
        // The tank is expected to have stopped near z 27.
        Assert.Equal(27, Game.Find<Tank>().transform.position.z, 0.5f);
    }

    [Fact]
    public void TurretRoundsShrinkTheHealthBarThenTheHumveeExplodesIntoPartsForScore()
    {
        Game.Start(2, () => Game.FirstWave(1, 0, 0));
        var humvee = Game.Find<HumveeMinigun>();
        var clip = humvee.GetComponent<AudioSource>().clip;
        Game.Run("send LevelMaster SignalFireOn");
        Game.Until(() => humvee.health < 100, 3);
        // The health bar's fill is health divided by 100.
        Assert.Equal(humvee.health / 100f, humvee.healthBar.fillAmount);
        var canvas = humvee.transform.FindChild("EnemyCanvas");
        // The enemy canvas faces the camera: its forward vector equals the camera's reversed
        // forward within 1e-3.
        Assert.True(Vector3.Distance(canvas.forward, -Camera.main.transform.forward) < 1e-3f);

        Game.Until(() => humvee == null, 3);
        Game.Run("send LevelMaster SignalFireOff");
        Assert.Equal("100", Game.Text("Score"));
        // The destroyed humvee leaves exactly one BrokenParts clone behind.
        Assert.Equal(1, Game.Count("BrokenParts(Clone)"));
        var sound = Game.Object("One shot audio").GetComponent<AudioSource>();
        // "One shot audio" is the object Unity's AudioSource.PlayClipAtPoint creates; here it
        // plays the humvee's own clip.
        Assert.Equal((clip, true), (sound.clip, sound.isPlaying));
        Assert.True(Game.Object("Explosion(Clone)").GetComponent<AudioSource>().isPlaying);
        Game.Run("wait 2");
        // Explosion clones remove themselves within 2 s.
        Assert.Equal(0, Game.Count("Explosion(Clone)"));
    }

    [Fact]
    public void AnyHitExplodesTheLuckyCrate()
    {
        Game.Start(2);
        var crate = Game.Object("LuckyCrate");
        Game.Run("send LevelMaster SignalFireOn");
        Game.Until(() => crate == null, 1.5f);
        // Firing alone reaches the crate, and the explosion appears at z 60 within one unit.
        Assert.Equal(60, Game.Object("Explosion(Clone)").transform.position.z, 1);
    }
}
