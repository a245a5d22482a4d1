/*
 * Drives a four-barrel minigun turret that fires projectiles instead of rays: FixedUpdate fires
 * whenever firing is on, the reload delay has passed and minigun ammo remains, and each shot also
 * spins all four barrel sets. Fire emits one muzzle particle per barrel and spawns a projectile at
 * each fire point, passing this turret's tag as owner and myDamage by message. The fire sound
 * stops once ammo runs out.
 */
using UnityEngine;

//This weapon class implements a miniguns turret
public class DoubleMiniguns : Miniguns {

    //barrelCans references
    public Transform barrelCansTopDX;
    public Transform barrelCansTopSX;
    public Transform firePointTopDX;
    public Transform firePointTopSX;

    public ParticleSystem[] fireShotTopDX;
    public ParticleSystem[] fireShotTopSX;

    private GameObject _spawnedObj3;
    private GameObject _spawnedObj4;

    // Use this for initialization
   new void Start () {
        // Runs this class's InitPS, so the top emitter arrays are silenced too.
        InitContext();
        InitPS();
    }

    //viene eseguita indipendentemente dal frame rate
    protected new void FixedUpdate()
    {
        if (isFiring && Time.time >= nextFireTime && levelMaster.minigunAmmo > 0)
        {
            Fire();
            // Spin happens only on frames that fire; inside FixedUpdate Time.deltaTime is the
            // fixed step, so at 0.02 s each shot turns the barrels 20 degrees.
            barrelCansDX.Rotate(Vector3.forward, 1000f * Time.deltaTime);
            barrelCansSX.Rotate(Vector3.forward, 1000f * Time.deltaTime); //da 360 a 1000 
            barrelCansTopDX.Rotate(Vector3.forward, 1000f * Time.deltaTime);
            barrelCansTopSX.Rotate(Vector3.forward, 1000f * Time.deltaTime); //da 360 a 1000 
        }
    }

    protected new void InitPS()
    {
        foreach (ParticleSystem ps in fireShotDX)
        {
            ParticleSystem.EmissionModule em = ps.emission;
            em.enabled = false;
        }
        foreach (ParticleSystem ps in fireShotSX)
        {
            ParticleSystem.EmissionModule em = ps.emission;
            em.enabled = false;
        }
        foreach (ParticleSystem ps in fireShotTopDX)
        {
            ParticleSystem.EmissionModule em = ps.emission;
            em.enabled = false;
        }
        foreach (ParticleSystem ps in fireShotTopSX)
        {
            ParticleSystem.EmissionModule em = ps.emission;
            em.enabled = false;
        }
    }

    /// <summary>
    /// Each call spawns four rounds, one per fire point, and costs four minigun ammo, or what is
    /// left when less.
    /// </summary>
    protected new void Fire()
    {
        fireShotDX[pickRandomEmitter()].Emit(1);
        fireShotSX[pickRandomEmitter()].Emit(1);
        fireShotTopDX[pickRandomEmitter()].Emit(1);
        fireShotTopSX[pickRandomEmitter()].Emit(1);

        nextFireTime = Time.time + reloadTime;

        _spawnedObj1 = Instantiate(projectileType, firePointDX.position, firePointDX.rotation) as GameObject;
        // SendMessage reaches the projectile's setOwner even though it is protected; the owner tag
        // decides which targets the projectile's trigger handler damages.
        _spawnedObj1.SendMessage("setOwner", gameObject.tag);
        _spawnedObj1.SendMessage("setDamage", myDamage);

        _spawnedObj2 = Instantiate(projectileType, firePointSX.position, firePointSX.rotation) as GameObject;
        _spawnedObj2.SendMessage("setOwner", gameObject.tag);
        _spawnedObj2.SendMessage("setDamage", myDamage);

        _spawnedObj3 = Instantiate(projectileType, firePointTopDX.position, firePointTopDX.rotation) as GameObject;
        _spawnedObj3.SendMessage("setOwner", gameObject.tag);
        _spawnedObj3.SendMessage("setDamage", myDamage);

        _spawnedObj4 = Instantiate(projectileType, firePointTopSX.position, firePointTopSX.rotation) as GameObject;
        _spawnedObj4.SendMessage("setOwner", gameObject.tag);
        _spawnedObj4.SendMessage("setDamage", myDamage);

        levelMaster.UpdateAmmo(-4);
        // Silences the fire sound as soon as the level master reports no minigun ammo left.
        if (levelMaster.minigunAmmo <= 0) StopSound();
    }

    private void TakeDamage(int damage)
    {
    }

    private int pickRandomEmitter ()
    {
        // One index range, taken from fireShotDX, serves all four emitter arrays, so each must be
        // at least as long as fireShotDX.
        return Random.Range(0, fireShotDX.Length);
    }
}
