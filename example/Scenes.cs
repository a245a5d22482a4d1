/*
 * Builds every scene of the build in code. Register ties build indexes 0 to 4 to three builders:
 * the two intro scenes share one and the two level scenes another, so both levels get identical
 * objects. Each builder creates objects through Make and fills in the fields the attached scripts
 * read. The smaller helpers below build the repeated pieces. Level creates its templates first,
 * then points the spawners, weapons, projectiles and coin fields at them, and adds the waves last.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The build's scenes, each built in code with the objects, tags, names and values that the
/// scripts look up or are handed. Prefabs wait under an inactive holder until Instantiate copies them.
/// The lane runs along z: spawners far out, the base at z 20, the turret at the origin firing along +z.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The numbers are the build indexes that Engine.Load and SceneManager.LoadScene(int) take.
    /// LoadScene(string) finds the index through the name given here.
    /// </summary>
    public static void Register()
    {
        Engine.AddScene(0, "MainMenu", MainMenu);
        Engine.AddScene(1, "Intro1", Intro);
        Engine.AddScene(2, "Level1", Level);
        Engine.AddScene(3, "Intro2", Intro);
        Engine.AddScene(4, "Level2", Level);
    }

    /// <summary>
    /// With worldPositionStays false, x, y and z are local to the parent. A null parent, passed on
    /// through ?., leaves the object at the root. For example, a barrel made at x 0.5 under a
    /// turret sits 0.5 along the turret's own x axis wherever the turret stands.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.SetParent(parent?.transform, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>
    /// Adds a box collider of size x by y by z and then the script T. It hands the script back so
    /// the caller can set its fields in place.
    /// </summary>
    static T Box<T>(GameObject go, float x, float y, float z) where T : Component, new()
    {
        go.AddComponent<BoxCollider>().size = new Vector3(x, y, z);
        return go.AddComponent<T>();
    }

    static Text Label(GameObject parent, string name, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void MainMenu()
    {
        var menu = Make("MainMenu");
        menu.AddComponent<MainMenu>();
        // Each action gives an object such as "NewGameButton", carrying a Shadow with
        // ShadowAnimation set to distanceDelta 3 and a child "Label" that shows the bare action
        // name.
        foreach (var action in new[] { "NewGame", "Continue", "Exit" })
        {
            var button = Make(action + "Button", menu);
            button.AddComponent<Shadow>();
            button.AddComponent<ShadowAnimation>().distanceDelta = 3;
            Label(button, "Label", action);
        }
    }

    static void Intro()
    {
        var master = Make("IntroMaster").AddComponent<IntroMaster>();
        // 20 * i - 20 places the three radars at x -20, 0 and 20, all at z 120, as children of the
        // master.
        for (int i = 0; i < 3; i++) Make("WarningRadar" + i, master.gameObject, 20 * i - 20, 0, 120).AddComponent<WarningRadar>();
        // The passage starts with its renderer off and a black _EmisColor, and LerpColorScript is
        // given red as its target.
        master.passage = Make("Passage", null, 0, 0, 22);
        var passage = master.passage.AddComponent<MeshRenderer>();
        passage.enabled = false;
        passage.material.SetColor("_EmisColor", Color.black);
        master.passage.AddComponent<LerpColorScript>().targetColor = Color.red;
        master.turretSphere = Make("TurretMarker", null, 0, 1.5f, 0);
        master.turretSphere.AddComponent<MeshRenderer>().enabled = false;
        // The marker's renderer is off from the start. ScaleOverTime gets a maximum size of 3, a
        // grow factor of 2 and a wait of 0.5 seconds.
        var scale = master.turretSphere.AddComponent<ScaleOverTime>();
        scale.maxSize = 3;
        scale.growFactor = 2;
        scale.waitTime = 0.5f;
        // A null parent puts the message label at the root, outside the master.
        master.msg = Label(null, "Message");
    }

    static void Level()
    {
        var prefabs = Make("Prefabs");
        // Children made under this holder are inactive in the hierarchy, so the engine's frame
        // loop neither wakes nor updates them; they are only copied.
        prefabs.SetActive(false);
        var explosion = Make("Explosion", prefabs);
        explosion.AddComponent<AudioSource>();
        explosion.AddComponent<playExplosionAudio>();
        explosion.AddComponent<SelfDestruct>().seconds = 1;
        var broken = Make("BrokenParts", prefabs);
        broken.AddComponent<SelfDestruct>().seconds = 3;
        // i - 1 spreads the three parts over x -1, 0 and 1 at height 1, each a rigidbody with a
        // half-unit box.
        for (int i = 0; i < 3; i++) Box<Rigidbody>(Make("Part" + i, broken, i - 1, 1), 0.5f, 0.5f, 0.5f);
        // The turret round flies at speed 80 with range 150 and damage 0. The enemy round uses
        // speed 40, range 40 and damage 5.
        var turretRound = Round(prefabs, "TurretRound", explosion, 80, 150, 0);
        var enemyRound = Round(prefabs, "EnemyRound", explosion, 40, 40, 5);

        // Humvee: health 100, agent speed 8, sight sphere radius 25.
        var humvee = Vehicle<HumveeMinigun>(prefabs, "Humvee", "Enemy", 100, 8, 25, explosion, broken);
        humvee.reloadTime = 1;
        humvee.humveeSoldierTurret = Make("SoldierTurret", humvee.gameObject, 0, 1).transform;
        humvee.firePoint = Make("FirePoint", humvee.humveeSoldierTurret.gameObject, 0, 0, 2.5f).transform;
        humvee.projectile = enemyRound;
        humvee.ps = Make("Exhaust", humvee.gameObject, 0, 0, 2).AddComponent<ParticleSystem>();
        var tank = Vehicle<Tank>(prefabs, "Tank", "Enemy", 200, 5, 30, explosion, broken);
        tank.reloadTime = 2;
        tank.myDamage = 10;
        tank.shotExplosion = explosion;
        tank.tankHead = Make("Head", tank.gameObject, 0, 1).transform;
        tank.firePoint = Make("FirePoint", tank.tankHead.gameObject, 0, 0, 2.5f).transform;
        tank.fireShot = tank.firePoint.gameObject.AddComponent<ParticleSystem>();
        // A range of 0 makes Vehicle skip the sight sphere, so the helicopter gets no trigger
        // collider. Its tag is AirEnemy, not Enemy.
        var helicopter = Vehicle<Apache>(prefabs, "Helicopter", "AirEnemy", 60, 10, 0, explosion, broken);
        helicopter.forwardSpeed = 1;
        helicopter.helix = Make("Rotor", helicopter.gameObject, 0, 1.5f).transform;

        // The centre at y -0.5 with height 1 puts the top face at y 0. Depth 400 around z 50 spans
        // z -150 to 250, covering the spawners at z 120.
        Make("Terrain", null, 0, -0.5f, 50, "Terrain").AddComponent<BoxCollider>().size = new Vector3(200, 1, 400);
        var player = Make("Player", null, 0, 0, -5, "GameController");
        player.AddComponent<FirstPersonController>();
        // The player stands at z -5, so the camera sits at world (0, 15, -5) and is turned toward
        // (0, 0, 60) down the lane.
        var camera = Make("Main Camera", player, 0, 15, 0, "MainCamera");
        camera.transform.LookAt(new Vector3(0, 0, 60), Vector3.up);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraDeAlpha>();
        // The enemy target stands at z 26, six units beyond the base at z 20.
        Make("EnemyTarget", null, 0, 1, 26, "EnemyTarget");
        var hitMarker = Make("HitMarker", null, 0, 5, 20);
        hitMarker.AddComponent<MeshRenderer>();
        hitMarker.AddComponent<FlashSprite>();
        // The base's box is 12 wide, 4 high and 2 deep, and the hit marker above it is handed over
        // as redWhenHit.
        Box<HandleDamage>(Make("Base", null, 0, 2, 20, "BaseStructure"), 12, 4, 2).redWhenHit = hitMarker;
        // The crate is tagged Enemy and placed at z 60 with a 1.5-unit box.
        Box<LuckyCrate>(Make("LuckyCrate", null, 0, 1, 60, "Enemy"), 1.5f, 1.5f, 1.5f).explosion = explosion;

        var hud = Make("HUD");
        var ui = hud.AddComponent<UI_GameInfo>();
        ui.debug = Label(hud, "Debug");
        ui.score = Label(hud, "Score");
        ui.health = Label(hud, "Health");
        ui.defensePoints = Label(hud, "DefensePoints");
        ui.wave = Label(hud, "Wave");
        ui.ammo = Label(hud, "Ammo");
        // Only the out-of-ammo label starts with text; the other labels start empty.
        ui.outOfAmmo = Label(hud, "OutOfAmmo", "OUT OF AMMO");
        // These four panel names are the ones Host's show command reports as open or not.
        ui.pauseMenu = Make("PauseMenu", hud);
        ui.waveEndMenu = Make("WaveEnd", hud);
        Make("NextWave", ui.waveEndMenu).AddComponent<TogglePanel>();
        ui.levelEndMenu = Make("LevelEnd", hud);
        ui.defeatMenu = Make("Defeat", hud);
        // Each bar gets 25 "Tick" children, each with an Image.
        ui.ammoBar = Ticks(hud, "AmmoBar");
        ui.healthBar = Ticks(hud, "HealthBar");
        ui.weapons = Make("WeaponIcons", hud);
        // The icons share their names with the weapon objects built below.
        foreach (var name in new[] { "Miniguns", "Cannon", "DoubleMinigun" })
        {
            var icon = Make(name, ui.weapons);
            icon.AddComponent<Image>();
            icon.AddComponent<Outline>();
        }
        ui.normalColor = Color.white;
        ui.emptyColor = Color.gray;
        ui.lowLevelColor = Color.yellow;
        ui.alertColor = Color.red;

        var miniguns = Guns<Miniguns>("Miniguns", turretRound);
        var doubleMiniguns = Guns<DoubleMiniguns>("DoubleMinigun", turretRound);
        // The double miniguns get two more barrels at height 0.6 above the pair at height 0 that
        // Guns gives them. The object then starts inactive.
        doubleMiniguns.barrelCansTopDX = Barrel(doubleMiniguns.gameObject, 0.5f, 0.6f, out doubleMiniguns.firePointTopDX, out doubleMiniguns.fireShotTopDX);
        doubleMiniguns.barrelCansTopSX = Barrel(doubleMiniguns.gameObject, -0.5f, 0.6f, out doubleMiniguns.firePointTopSX, out doubleMiniguns.fireShotTopSX);
        doubleMiniguns.gameObject.SetActive(false);
        // Set up like Guns by hand, with damage 30, reload time 1 and shotExplosion. It starts
        // inactive, so only the plain miniguns are active when the level loads.
        var cannon = Box<Cannon>(Make("Cannon", null, 0, 1.5f, 0, "DefenseTurret"), 2, 2, 2);
        cannon.gameObject.AddComponent<AudioSource>();
        cannon.gameObject.SetActive(false);
        cannon.myDamage = 30;
        cannon.reloadTime = 1;
        cannon.shotExplosion = explosion;
        cannon.fireClip = new AudioClip("cannon");
        cannon.fireSensitivityX = cannon.fireSensitivityY = 0.5f;
        cannon.lookSensitivityX = cannon.lookSensitivityY = 2;
        cannon.barrelCansDX = Barrel(cannon.gameObject, 0.5f, 0, out cannon.firePointDX, out cannon.fireShotDX);
        cannon.barrelCansSX = Barrel(cannon.gameObject, -0.5f, 0, out cannon.firePointSX, out cannon.fireShotSX);

        var master = Make("LevelMaster", null, 0, 0, 0, "LevelMaster");
        var lm = master.AddComponent<LevelMaster>();
        lm.UI = ui;
        lm.defensePoints = 100;
        lm.health = lm.healthMax = 100;
        // Chained assignment: minigunAmmo, minigunAmmoMax and doubleMinigunAmmoMax all become 600.
        lm.minigunAmmo = lm.minigunAmmoMax = lm.doubleMinigunAmmoMax = 600;
        lm.cannonAmmo = lm.cannonAmmoMax = 20;
        lm.rocketsAmmoMax = lm.mortarAmmoMax = 1;
        lm.LuckyCoinProb = 100;
        // The three coin values add up to 40 + 30 + 30 = 100.
        lm.CoinAmmoProb = 40;
        lm.CoinDefenseProb = 30;
        lm.CoinWeapoProb = 30;
        lm.CoinAmmo = Coin<AmmoCoin>(prefabs).gameObject;
        lm.CoinAmmo.GetComponent<AmmoCoin>().ammo = 50;
        lm.CoinDefense = Coin<DefenseCoin>(prefabs).gameObject;
        lm.CoinDefense.GetComponent<DefenseCoin>().defense = 20;
        lm.CoinMinigun = Coin<MinigunCoin>(prefabs).gameObject;
        // usedWeapon is the first entry, the only weapon left active.
        lm.weapons = new[] { miniguns.gameObject, doubleMiniguns.gameObject, cannon.gameObject };
        lm.usedWeapon = miniguns.gameObject;
        var enemies = new[] { humvee.gameObject, tank.gameObject, helicopter.gameObject };
        lm.spawners = new Spawner[enemies.Length];
        // Spawner i gets enemies[i]: 0 the humvee, 1 the tank, 2 the helicopter. All sit at (0, 3,
        // 120), turned 180 degrees about y so that their forward points along -z toward the base.
        for (int i = 0; i < enemies.Length; i++)
        {
            var spawner = Make("Spawner" + i, null, 0, 3, 120);
            spawner.transform.localRotation = Quaternion.Euler(0, 180, 0);
            spawner.AddComponent<MeshRenderer>();
            lm.spawners[i] = spawner.AddComponent<Spawner>();
            lm.spawners[i].enemyPrefab = enemies[i];
            lm.spawners[i].enemySpawnInterval = 3;
        }
        // The arrays line up with lm.spawners. Wave one gives spawner 0 the count 2 and delay 2.
        // Wave two gives the tank and helicopter spawners one each, with delays 1 and 3.
        Wave(master, "Humvees incoming!", new[] { 2, 0, 0 }, new[] { 2, 0, 0 });
        Wave(master, "A tank and a helicopter!", new[] { 0, 1, 1 }, new[] { 0, 1, 3 });
    }

    static GameObject Round(GameObject prefabs, string name, GameObject explosion, float speed, float range, int damage)
    {
        // A trigger sphere of radius 0.2 on a rigidbody without gravity. One explosion template
        // fills all three explosion fields.
        var round = Make(name, prefabs);
        var collider = round.AddComponent<SphereCollider>();
        collider.radius = 0.2f;
        collider.isTrigger = true;
        round.AddComponent<Rigidbody>().useGravity = false;
        var projectile = round.AddComponent<MinigunProjectile>();
        projectile.mySpeed = speed;
        projectile.myRange = range;
        projectile.myDamage = damage;
        projectile.explosion = projectile.terrainExplosion = projectile.rocksExplosion = explosion;
        return round;
    }

    static T Vehicle<T>(GameObject prefabs, string name, string tag, int health, float speed, float range, GameObject explosion, GameObject broken) where T : EnemyScript, new()
    {
        // A mass-2000 rigidbody without gravity. A trigger sphere is added when range is above 0,
        // then a nav agent with stopping distance 1 and a health bar canvas 3 units up. The solid
        // 2.5 by 2 by 4 box and the script T come last.
        var vehicle = Make(name, prefabs, 0, 0, 0, tag);
        var body = vehicle.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.mass = 2000;
        if (range > 0)
        {
            var sight = vehicle.AddComponent<SphereCollider>();
            sight.radius = range;
            sight.isTrigger = true;
        }
        var agent = vehicle.AddComponent<NavMeshAgent>();
        agent.speed = speed;
        agent.stoppingDistance = 1;
        vehicle.AddComponent<AudioSource>().clip = new AudioClip("vehicle explosion", 2);
        var canvas = Make("EnemyCanvas", vehicle, 0, 3);
        canvas.AddComponent<CameraFacingBillboard>();
        var background = Make("HealthBackground", canvas);
        background.AddComponent<Image>();
        Make("Health", background).AddComponent<Image>();
        var enemy = Box<T>(vehicle, 2.5f, 2, 4);
        enemy.health = health;
        enemy.explosion = explosion;
        enemy.brokenPartsPrefab = broken;
        enemy.explosionRadius = 10;
        enemy.explosionPower = 10;
        return enemy;
    }

    static T Coin<T>(GameObject prefabs) where T : CoinScript, new()
    {
        var coin = Make("Coin", prefabs);
        coin.layer = 8;
        coin.AddComponent<Rigidbody>().useGravity = false;
        coin.AddComponent<AudioSource>();
        var script = Box<T>(coin, 1, 1, 1);
        script.coinSound = new AudioClip("coin");
        return script;
    }

    static T Guns<T>(string name, GameObject round) where T : Miniguns, new()
    {
        // Shared by both minigun kinds: damage 5, reload 0.1, and two barrels at x 0.5 and -0.5.
        var guns = Box<T>(Make(name, null, 0, 1.5f, 0, "DefenseTurret"), 2, 2, 2);
        guns.gameObject.AddComponent<AudioSource>();
        guns.myDamage = 5;
        guns.projectileType = round;
        guns.reloadTime = 0.1f;
        guns.fireClip = new AudioClip("minigun");
        guns.fireSensitivityX = guns.fireSensitivityY = 0.5f;
        guns.lookSensitivityX = guns.lookSensitivityY = 2;
        guns.barrelCansDX = Barrel(guns.gameObject, 0.5f, 0, out guns.firePointDX, out guns.fireShotDX);
        guns.barrelCansSX = Barrel(guns.gameObject, -0.5f, 0, out guns.firePointSX, out guns.fireShotSX);
        return guns;
    }

    static Transform Barrel(GameObject turret, float x, float y, out Transform firePoint, out ParticleSystem[] flash)
    {
        // The barrel sits at (x, y, 0.5) on the turret and its fire point one unit further along
        // z, at (x, y, 1.5) in turret space. The flash array holds one particle system.
        var barrel = Make("Barrel", turret, x, y, 0.5f);
        firePoint = Make("FirePoint", barrel, 0, 0, 1).transform;
        flash = new[] { firePoint.gameObject.AddComponent<ParticleSystem>() };
        return barrel.transform;
    }

    static GameObject Ticks(GameObject parent, string name)
    {
        var bar = Make(name, parent);
        for (int i = 0; i < 25; i++) Make("Tick", bar).AddComponent<Image>();
        return bar;
    }

    static void Wave(GameObject master, string message, int[] enemies, int[] delays)
    {
        // Each call adds another child named "Wave" under the master, in call order.
        var wave = Make("Wave", master).AddComponent<Wave>();
        wave.waveStartMessage = message;
        wave.enemiesPerWave = enemies;
        wave.startDelay = delays;
    }
}
