/*
 * Drives a two-barrel hitscan cannon turret: SetFiring raises a flag, and FixedUpdate fires
 * whenever the reload delay has passed and cannon ammo remains. Each shot emits one muzzle
 * particle per barrel, casts a ray from firePointSX, spawns an explosion with splash damage at
 * every hit and deals direct damage to enemy box colliders. The shot spends ammo, kicks both
 * barrel sets back and starts animateRecoil, which returns them through the shared recoil value.
 * InitContext must run before any firing, since it looks up the controller and level master.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityStandardAssets.Characters.FirstPerson;

//This weapon class implements a cannon turret
public class Cannon : Weapon
{
    public FirstPersonController controller;
    public LevelMaster levelMaster;

    /// <summary>
    /// Mouse sensitivities handed to the controller: the fire pair while firing, the look pair
    /// otherwise.
    /// </summary>
    public float fireSensitivityX;
    public float fireSensitivityY;
    public float lookSensitivityX;
    public float lookSensitivityY;

    /// <summary>
    /// recoil counts how much of the kick has been returned; it sits at reloadTime/2 when the
    /// barrels are at rest.
    /// </summary>
    private float recoil;
    private float recoilSpan;

    public GameObject shotExplosion;

    //barrelCans references
    public Transform barrelCansDX;
    public Transform barrelCansSX;

    //fire points
    public Transform firePointDX;
    public Transform firePointSX;

    public bool isFiring;

    public float reloadTime;

    public int maxAmmo;

    public ParticleSystem[] fireShotDX;
    public ParticleSystem[] fireShotSX;
    protected GameObject _spawnedObj1;
    protected GameObject _spawnedObj2;

    protected AudioSource audioSource;
    public AudioClip fireClip;

    // Use this for initialization
    void Start ()
    {
        InitContext();
        InitPS();
        // Fire kicks the barrels back by reloadTime/2 and the recoil returns them in steps of
        // 1/100 of reloadTime, so about 50 frames. For example, reload 1 gives a kick of 0.5 and
        // steps of 0.01. At rest the whole kick has returned.
        recoilSpan = reloadTime / 100;
        recoil = reloadTime / 2;
    }

    protected void InitContext()
    {
        isFiring = false;
        // Replaces any inspector value: objects tagged GameController and LevelMaster must exist
        // with these components, or this throws.
        controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<FirstPersonController>();

        // Starts in look sensitivity; SetFiring and StopFiring swap between the fire and look
        // pairs.
        controller.setSensitivity(lookSensitivityX, lookSensitivityY); // bound firstpersoncontroller

        levelMaster = GameObject.FindWithTag("LevelMaster").GetComponent<LevelMaster>();
        audioSource = GetComponent<AudioSource>();
    }

    protected void InitPS()
    {
        // Emission is switched off so particles appear only through the single Emit calls in Fire.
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
    }

    //viene eseguita indipendentemente dal frame rate
    protected void FixedUpdate()
    {
        // Fire sets nextFireTime reloadTime ahead, so with reload 0.5 a held trigger shoots at
        // most twice a second.
        if (isFiring && Time.time >= nextFireTime && levelMaster.cannonAmmo > 0)
        {
            Fire();
        }
    }

    protected void Fire()
    {        
        // Both indices come from pickRandomEmitter, which draws from fireShotDX's length, so
        // fireShotSX needs at least as many entries.
        fireShotDX[pickRandomEmitter()].Emit(1);
        fireShotSX[pickRandomEmitter()].Emit(1);

        nextFireTime = Time.time + reloadTime;

        barrelCansDX.Translate(0, 0, -reloadTime/2);
        barrelCansSX.Translate(0, 0, -reloadTime / 2);

        RaycastHit[] hits;
        // RaycastAll does not stop at the first hit: every collider within 200 units on the line
        // gets an explosion and splash, so one shot can pass through several targets.
        hits = Physics.RaycastAll(firePointSX.position, firePointSX.forward, 200.0F);
        foreach (RaycastHit hit in hits)
        {
            Collider coll = hit.collider;
            Vector3 point = hit.point;
            GameObject objHit = hit.collider.gameObject;

            Instantiate(shotExplosion, point, Quaternion.identity);

            // Splash runs for each hit point, so an enemy near several hit points is damaged
            // several times by one shot.
            DamageEnemiesNear(point);

            // Direct damage goes only to Enemy-tagged box colliders; getColliderType reads the
            // type from the collider's ToString text.
            if (coll.gameObject.tag == "Enemy" && getColliderType(coll.ToString()) == "BoxCollider")
            {
                objHit.SendMessage("TakeDamage", myDamage);
            }
        }

        // Each shot adds its kick to what the running recoil coroutines still have to return.
        recoil -= reloadTime / 2;
        StartCoroutine("animateRecoil");

        // Charges two units per shot, one for each barrel.
        levelMaster.UpdateAmmo(-2); // cannon ammo gets updated
    }

    private void DamageEnemiesNear(Vector3 position)
    {
        // Every Enemy-tagged collider within 5 units takes a third of myDamage in integer
        // division; with damage 10 that is 3.
        Collider[] colliders = Physics.OverlapSphere(position, 5.0f);
        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].gameObject.tag == "Enemy") {
                print(colliders + "close to explosion");
               colliders[i] .SendMessage("TakeDamage", myDamage/3);
            }
        }
}

    /// <summary>
    /// Collider.ToString gives the object name followed by the type in brackets, so the match rests
    /// only on that text, checked sphere first; other types, such as a MeshCollider, give null.
    /// </summary>
    protected string getColliderType(string str)
    {
        if (str.Contains("SphereCollider")) { return "SphereCollider"; }
        if (str.Contains("BoxCollider")) { return "BoxCollider"; }
        if (str.Contains("Capsule")) { return "CapsuleCollider"; }
        return null;
    }

    IEnumerator animateRecoil()
    {
        while (true)
        {
            // Each pass returns one recoilSpan to both barrels and waits a frame; the loop ends
            // once recoil is back at reloadTime/2. Coroutines from quick successive shots all step
            // the same recoil, so the return speeds up but still stops at rest.
            if (recoil < (reloadTime) / 2)
            {
                recoil += recoilSpan;
                barrelCansDX.Translate(0, 0, recoilSpan);
                barrelCansSX.Translate(0, 0, recoilSpan);
                yield return null; //wait every fixe time pass

            }
            else
            {
                yield break;
            }
        }
    }

    private void TakeDamage(int damage)
    {
    }

    private int pickRandomEmitter()
    {
        // Integer Random.Range excludes the upper bound, giving 0 to Length-1; fireShotDX must not
        // be empty, or index 0 is out of range.
        return UnityEngine.Random.Range(0, fireShotDX.Length);
    }

    //functions to make the sensors callable
    public void SetFiring()
    {
        isFiring = true;
        controller.setSensitivity(fireSensitivityX, fireSensitivityY);
        if (levelMaster.cannonAmmo > 0)
        {
            PlaySound();
        }
    }

    public void StopFiring()
    {
        // Restores look sensitivity; the audio is left playing.
        isFiring = false;
        controller.setSensitivity(lookSensitivityX, lookSensitivityY);
    }

    void PlaySound()
    {
        audioSource.clip = fireClip;
        audioSource.Play();
    }

    void StopSound()
    {
        audioSource.Stop();
    }

    void PlayStartSound()
    {
        audioSource.Play();
    }
}
