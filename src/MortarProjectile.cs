/*
 * Area-damage shell that explodes on colliding with an object named Terrain, spawning the
 * explosion effect, damaging enemies within explosionRadius and destroying itself.
 */
using UnityEngine;

public class MortarProjectile : Projectile {

    public GameObject explosion;
    public Transform target;
    public float explosionRadius;


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.name == "Terrain")
        {
            Explode(); 
        }
    }

    override public void Explode()
    {
        Instantiate(explosion, transform.position, Quaternion.identity); 	 	 

        Collider[] colliders = Physics.OverlapSphere(transform.position, explosionRadius);
        foreach (Collider hit in colliders)
        {
            // Only colliders with an attached rigidbody count; each Enemy box collider among them
            // takes full myDamage, so an enemy with two box colliders is hit twice.
            if (!hit.attachedRigidbody)
                continue;

            if (hit.gameObject.tag == "Enemy" && getColliderType(hit.ToString()) == "BoxCollider")
            {
                hit.SendMessage("TakeDamage",  myDamage);
            }
        }

        Destroy(gameObject);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, explosionRadius);
    }

    public void setTarget(Transform t)
    {
        target = t;
    }
}
