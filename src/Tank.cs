/*
 * A tank enemy that drives to the base by NavMeshAgent and turns its head to face its target. When
 * firing, it casts a 50-unit ray from firePoint and damages walls, turrets and base structures by
 * message. When it explodes, it swaps itself for a broken-parts prefab and pushes nearby
 * rigidbodies away from a random point.
 */
using UnityEngine;
using UnityEngine.UI;
using System;



public class Tank : EnemyScript
{

    public GameObject projectile;
    public ParticleSystem fireShot;
	public int myDamage;
    public GameObject shotExplosion;
    public Transform tankHead;
    public Transform firePoint;

    private Vector3 currentPos;
    private Quaternion currentRot;
    public AudioSource audio;
    NavMeshAgent agent;


    /// <summary>
    /// Enables the shot particles' emission; shots are then emitted one at a time in
    /// FireProjectile.
    /// </summary>
    public override void Init()


    {
        ParticleSystem.EmissionModule emission = fireShot.emission;

        emission.enabled = true;

        audio = GetComponent<AudioSource>();
        agent = GetComponent<NavMeshAgent>();
        agent.SetDestination(targetBase.position);
        
        
    }



    void FixedUpdate()
    {




        if (target)
        {
            AimTarget();
            FireIfIsTime();
          
        }

      


    }

    
    public override void AimTarget()
    {
        tankHead.LookAt(target);

    }

    public override void Explode()
    {
        dead = true;
        AudioSource.PlayClipAtPoint(audio.clip, transform.position);
        Instantiate(explosion, transform.position, Quaternion.identity);
        createBrokenPartsAndDestroy();
    }

    public override void FireProjectile()
    {
        nextFireTime = Time.time + reloadTime;
        print("spara");
        fireShot.Emit(1);
		
		// RaycastAll returns hits in no set order. The wall break stops processing the remaining
		// entries, which are not necessarily farther away.
		RaycastHit [] hits = Physics.RaycastAll(firePoint.position, firePoint.forward, 50);
		bool nearerWallFound = false;
		for( int i = 0; i < hits.Length; i++ ) 
		{
	
			RaycastHit hit = hits[i];
			Collider col = hit.collider;
			Vector3 position = hit.point;
			
			var objHit = hit.collider.gameObject ;
			
			
			
			if(col.gameObject.tag == "Wall")
			{
				nearerWallFound = true;
				Instantiate(shotExplosion, objHit.transform.position, Quaternion.identity);
				objHit.SendMessage("TakeDamage", myDamage);
				
				break;
			}
			
			
			
			// Only box colliders on the targets it aims at, turrets and base structures, are hit, so
			// each target with several colliders is damaged at most once per box collider.
			if (!nearerWallFound && (col.gameObject.tag == "DefenseTurret" || col.gameObject.tag == "BaseStructure") && getColliderType(col.ToString()) == "BoxCollider")
			{
                Debug.DrawLine(firePoint.position, position, Color.yellow, 0.1f, false);
				Instantiate(shotExplosion, objHit.transform.position, Quaternion.identity);
				objHit.SendMessage("TakeDamage", myDamage);
				
				
				
				
				
			}
			
			
		}

    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the position and rotation are still valid
    /// here. Random.Range with ints gives -5..4, so the push center lands up to 5 units off on x
    /// and z.
    /// </summary>
    private void createBrokenPartsAndDestroy()
    {
        currentPos = transform.position;
        currentRot = transform.rotation;

        var explosionCenter = currentPos + new Vector3(UnityEngine.Random.Range(-5, 5), 0, UnityEngine.Random.Range(-5, 5));
        Destroy(gameObject);
        brokenVehicle = Instantiate(brokenPartsPrefab, currentPos, currentRot) as GameObject;
        Collider[] colliders = Physics.OverlapSphere(explosionCenter, explosionRadius);
        foreach (Collider hit in colliders)
        {
            if (hit.attachedRigidbody == null)
            { continue; }
            hit.attachedRigidbody.AddExplosionForce(explosionPower, explosionCenter, explosionRadius, 1, ForceMode.Impulse);
        }

    }

    /// <summary>
    /// Identifies the collider type from its ToString text; null for any other kind.
    /// </summary>
    protected string getColliderType(string str)
	{
		if(str.Contains("SphereCollider"))
			return "SphereCollider";
		else if(str.Contains("BoxCollider"))
			return "BoxCollider";
		else if(str.Contains("Capsule"))
			return "CapsuleCollider";
		else
			return null;
		
	}


    
}
