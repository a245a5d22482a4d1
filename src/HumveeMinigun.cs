using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Enemy that drives to the base on a navigation path and fires its turret at the current target;
/// reaching the base counts as survived.
/// </summary>
public class HumveeMinigun : EnemyScript
{
    NavMeshAgent agent;
    public Transform humveeSoldierTurret;
    public Transform firePoint;
    public GameObject projectile;
    private GameObject _spawnedObj1;
    private Vector3 currentPos;
    private Quaternion currentRot;
    public ParticleSystem ps;
    public AudioSource audio;
 
    public override void Init()
    {
        audio = GetComponent<AudioSource>();
        agent = GetComponent<NavMeshAgent>();
        // The destination is set once here, so the path is never recomputed if the base moves.
        agent.SetDestination(targetBase.position);


    }
 

    private void FixedUpdate()
    {
        if (target)
        {
            AimTarget();
            FireIfIsTime();
        }

        // Exhaust emission is only ever turned off here, never back on.
        if (isMoving == false)
        {
            ParticleSystem.EmissionModule emission = ps.emission;

            emission.enabled = false;
            
         }

        // While a path is still pending, remainingDistance is not meaningful, so arrival is
        // checked only after the path is ready, and only until the humvee is gone.
        if (!agent.pathPending && !dead)
        {
            if (agent.remainingDistance <= agent.stoppingDistance)
            {
                Debug.Log("arrived");
                Survived();
            }
        }

    }

    public void Survived()
    {
        // Destroy waits for the end of the frame, so later fixed steps must not report it again.
        dead = true;
        // Survival costs a tenth of max health in defence points, e.g. maxHealth 250 gives 25,
        // truncated by integer division.
        levelMaster.ReceiveEvent("EnemySurvived", maxHealth/10, gameObject.transform);
        Destroy(gameObject);
    }
    public override void AimTarget()
    {
        humveeSoldierTurret.LookAt(target);
    }

    public override void Explode()
    {
        dead = true;
        // The sound plays on its own object, since this one is destroyed at the end of the frame.
        AudioSource.PlayClipAtPoint(audio.clip, transform.position);
        Debug.Log("explosion and broken parts @ " + transform.position);
        Instantiate(explosion, transform.position, Quaternion.identity);
        createBrokenPartsAndDestroy();
    }

    private void createBrokenPartsAndDestroy()
    {
        currentPos = transform.position;
        currentRot = transform.rotation;

        // The blast centre is offset by a whole number from -5 to 4 on X and Z, since integer
        // Random.Range excludes the upper bound.
        var explosionCenter = currentPos + new Vector3(UnityEngine.Random.Range(-5, 5), 0, UnityEngine.Random.Range(-5, 5));
        // Destroy takes effect at the end of the frame, so the position and rotation read above
        // are still valid here.
        Destroy(gameObject);
        brokenVehicle = Instantiate(brokenPartsPrefab, currentPos, currentRot) as GameObject;
        Collider[] colliders = Physics.OverlapSphere(explosionCenter, explosionRadius);
        foreach (Collider hit in colliders)
        {
            if (hit.attachedRigidbody == null)
            { continue; }
            hit.attachedRigidbody.AddExplosionForce(explosionPower, explosionCenter, explosionRadius, 2, ForceMode.Impulse);
        }

    }

    public override void FireProjectile()
    {
        nextFireTime = Time.time + reloadTime;
        _spawnedObj1 = Instantiate(projectile, firePoint.position, firePoint.rotation) as GameObject;
        // The owner tag is passed so the projectile can tell who fired it.
        _spawnedObj1.SendMessage("setOwner",gameObject.tag);

    }
}
