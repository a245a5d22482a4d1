/*
 * Checks the projectile types in scene 2 with an empty first wave, against humvees placed by
 * Game.Spawn. Round builds a bare round object and sends setOwner "DefenseTurret". Each test then
 * sets speed, range, damage or the explosion prefab, and steps time. The last test clones the
 * scene's TurretRound to show how a round's owner decides which colliders it damages.
 */
using UnityEngine;
using Xunit;

public class RoundTests
{
    /// <summary>A round that falls has a solid collider; one that flies has a trigger.</summary>
    static T Round<T>(string name, float x, float y, float z, bool falls) where T : Projectile, new()
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        // A falling round gets a solid collider and gravity; a flying one gets a trigger collider
        // and no gravity.
        go.AddComponent<SphereCollider>().isTrigger = !falls;
        go.AddComponent<Rigidbody>().useGravity = falls;
        go.AddComponent<MeshRenderer>();
        var round = go.AddComponent<T>();
        // SendMessage reaches setOwner on any component of the object, here the projectile just
        // added.
        go.SendMessage("setOwner", "DefenseTurret");
        return round;
    }

    [Fact]
    public void SamMissileSteersToItsTargetAndExplodesWhenTheTargetIsGone()
    {
        Game.Start(2, () => Game.FirstWave(0, 0, 0));
        // Game.Spawn places the humvee at (0, 1, 100), turned 180° so it faces toward lower z.
        var humvee = Game.Spawn("Humvee", 100);
        // The missile starts at (10, 30, 0), well off the humvee's line, so it has to turn to
        // reach it.
        var missile = Round<SamMissile>("Sam", 10, 30, 0, false);
        (missile.mySpeed, missile.myRange, missile.target, missile.explosion) = (2, 100, humvee.transform, Game.Object("Explosion"));
        Game.Run("wait 0.2");
        var aim = (humvee.transform.position - missile.transform.position).normalized;
        // After 0.2 s the missile's forward matches the direction to the humvee within 0.01.
        Assert.True(Vector3.Distance(aim, missile.transform.forward) < 0.01f);
        Assert.Equal(0, Game.Count("Explosion(Clone)"));
        var renderer = missile.GetComponent<MeshRenderer>();
        Object.Destroy(humvee);
        Game.Run("wait 0.1");
        // Destroying the target makes the missile explode within 0.1 s.
        Assert.Equal(1, Game.Count("Explosion(Clone)"));
        Game.Run("wait 0.5");
        Assert.True(missile == null);
        Assert.False(renderer.enabled);
    }

    [Fact]
    public void MortarRoundExplodesOnTheTerrainAndHurtsTheEnemiesWithinItsRadius()
    {
        Game.Start(2, () => Game.FirstWave(0, 0, 0));
        var near = Game.Spawn("Humvee", 57).GetComponent<HumveeMinigun>();
        var far = Game.Spawn("Humvee", 80).GetComponent<HumveeMinigun>();
        var mortar = Round<MortarProjectile>("Mortar", 3, 2, 54, true);
        (mortar.explosionRadius, mortar.myDamage, mortar.explosion) = (5, 40, Game.Object("Explosion"));
        Game.Until(() => mortar == null, 1);
        // Radius 5 and damage 40: the humvee at z 57 drops from 100 to 60, while the one at z 80
        // is untouched.
        Assert.Equal((60, 100), (near.health, far.health));
        Assert.Equal(1, Game.Count("Explosion(Clone)"));
    }

    [Fact]
    public void CannonRoundFliesStraightAndExplodesOnAnEnemy()
    {
        Game.Start(2, () => Game.FirstWave(0, 0, 0));
        var humvee = Game.Spawn("Humvee", 120).GetComponent<HumveeMinigun>();
        var round = Round<CannonProjectile>("CannonRound", 0, 1, 62, false);
        (round.mySpeed, round.myRange, round.myDamage, round.explosion) = (40, 100, 25, Game.Object("Explosion"));
        Game.Run("wait 0.5");
        // At 40 units per second from z 62, 0.5 s carries the round to z 82 with no drift.
        Assert.True(Vector3.Distance(new Vector3(0, 1, 82), round.transform.position) < 0.01f);
        Game.Until(() => round == null, 1);
        // One hit takes 25: 100 − 25 = 75.
        Assert.Equal(75, humvee.health);
        Assert.Equal(1, Game.Count("Explosion(Clone)"));
    }

    [Fact]
    public void RoundOwnersDecideWhatTheRoundHurts()
    {
        Game.Start(2, () => Game.FirstWave(0, 0, 0));
        var humvee = Game.Spawn("Humvee", 300).GetComponent<HumveeMinigun>();
        Game.Run("wait 0.02");
        GameObject Fired(string owner)
        {
            // Rounds start at (50, 50, −50), away from every collider, so only the sent
            // OnTriggerEnter calls count.
            var round = Object.Instantiate(Game.Object("TurretRound"), new Vector3(50, 50, -50), Quaternion.identity);
            if (owner != null) round.SendMessage("setOwner", owner);
            round.SendMessage("setDamage", 7);
            return round;
        }

        var turretRound = Fired("DefenseTurret");
        turretRound.SendMessage("OnTriggerEnter", humvee.GetComponent<SphereCollider>());
        Assert.Equal(100, humvee.health);
        turretRound.SendMessage("OnTriggerEnter", Game.Object("Base").GetComponent<BoxCollider>());
        turretRound.SendMessage("OnTriggerEnter", humvee.GetComponent<BoxCollider>());
        Game.Run("wait 0.02");
        // Of the three collider hits, the test expects only the humvee's BoxCollider to cost it
        // the 7 damage: 100 − 7 = 93.
        Assert.Equal(93, humvee.health);
        Assert.True(turretRound == null);

        var enemyRound = Fired("Enemy");
        enemyRound.SendMessage("OnTriggerEnter", humvee.GetComponent<BoxCollider>());
        Assert.Equal(93, humvee.health);
        enemyRound.SendMessage("OnTriggerEnter", Game.Master.weapons[0].GetComponent<BoxCollider>());
        // An enemy round ignores the humvee and the first weapon's collider.
        Assert.Equal("100", Game.Text("Health"));
        enemyRound.SendMessage("OnTriggerEnter", Game.Object("Base").GetComponent<BoxCollider>());
        Game.Run("wait 0.02");
        // The base hit costs the player 7 health and destroys the round.
        Assert.Equal("93", Game.Text("Health"));
        Assert.True(enemyRound == null);

        var unowned = Fired(null);
        unowned.SendMessage("OnTriggerEnter", Game.Object("Terrain").GetComponent<BoxCollider>());
        Game.Run("wait 0.02");
        // A round with no owner is still destroyed on the terrain.
        Assert.True(unowned == null);
    }
}
