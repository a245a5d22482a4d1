using UnityEngine;

public class Miniguns : Weapon
{
    public UnityStandardAssets.Characters.FirstPerson.FirstPersonController controller;
    public LevelMaster levelMaster;

    public float fireSensitivityX;
    public float fireSensitivityY;
    public float lookSensitivityX;
    public float lookSensitivityY;

    public Transform barrelCansDX, barrelCansSX;
    public Transform firePointDX, firePointSX;

    public bool isFiring = false;

    public float reloadTime;

    public int maxAmmo;

    public ParticleSystem[] fireShotDX;
    public ParticleSystem[] fireShotSX;

    protected GameObject _spawnedObj1;
    protected GameObject _spawnedObj2;

    protected AudioSource audioSource;
    public AudioClip fireClip;

    void Start()
    {
        InitContext();
        InitPS();
    }

    protected void InitContext(){
        isFiring = false;
        // Requires objects tagged "GameController" and "LevelMaster" in the scene, else these
        // lookups fail.
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        controller.setSensitivity(lookSensitivityX, lookSensitivityY);
        levelMaster = GameObject.FindWithTag ("LevelMaster").GetComponent<LevelMaster> ();
        audioSource = GetComponent<AudioSource>();
    }

    protected void InitPS(){
        // Emission stays off so particles appear only through explicit Emit calls in Fire.
        foreach (ParticleSystem fireShot in fireShotDX)
        {
                var em = fireShot.emission;
                em.enabled = false;
        }
        foreach (ParticleSystem fireShot in fireShotSX)
        {
            var em = fireShot.emission;
            em.enabled = false;
        }
    }

    protected void FixedUpdate()
    {
        // If the fire button is being held and Time.time is greater than nextFireTime, fire
        if (isFiring &&  Time.time >= nextFireTime && levelMaster.minigunAmmo > 0)
        {
            Fire();
            // Barrels spin only on frames that actually fire, at 1000 degrees per second scaled by
            // frame time.
            barrelCansDX.Rotate(0,0,1000f* Time.deltaTime);
            barrelCansSX.Rotate(0,0,1000f* Time.deltaTime);
        }
    }

    protected void Fire()
    {
            fireShotDX[ pickRandomEmitter() ].Emit(1);       // & fire the muzzle flash ParticleSystem
            fireShotSX[ pickRandomEmitter() ].Emit(1);       // & fire the muzzle flash ParticleSystem
            // Sets the next allowed shot; with reloadTime 0.1 the guns fire at most ten pairs per
            // second.
            nextFireTime = Time.time + reloadTime;

            _spawnedObj1 = Instantiate(projectileType, firePointDX.position, firePointDX.rotation) as GameObject;
            _spawnedObj1.SendMessage("setOwner", gameObject.tag);
            _spawnedObj1.SendMessage("setDamage", myDamage);

            _spawnedObj2 = Instantiate(projectileType, firePointSX.position, firePointSX.rotation) as GameObject;
            _spawnedObj2.SendMessage("setOwner", gameObject.tag);
            _spawnedObj2.SendMessage("setDamage", myDamage);

            // Each pair costs two rounds; with one round left a final pair still fires and takes it.
            levelMaster.UpdateAmmo(-2);
            if (levelMaster.minigunAmmo <= 0) StopSound();

    }


    private void TakeDamage(int damage){
    }

    private int pickRandomEmitter() {
        // The int Range excludes the upper bound, so any emitter can be chosen; the index
        // from fireShotDX also indexes fireShotSX, so that array needs at least as many entries.
        return Random.Range(0, fireShotDX.Length);
    }

    public void SetFiring(){

        isFiring = true;
        // Lower sensitivity applies while the trigger is held even if ammo is empty.
        controller.setSensitivity(fireSensitivityX, fireSensitivityY);
        if (levelMaster.minigunAmmo > 0) {
            // The loop starts only with ammo, and Fire stops it when ammo runs out mid-burst.
            PlaySound();
        }
    }

    public void StopFiring(){

        isFiring = false;
        controller.setSensitivity(lookSensitivityX, lookSensitivityY);
        StopSound();
    }

    private void PlaySound(){
        audioSource.clip = fireClip;
        audioSource.loop = true;
        audioSource.Play();
    }

    protected void StopSound(){
        audioSource.Stop();
    }


    private void PlayStartSound(){
        audioSource.Play();
    }

}
