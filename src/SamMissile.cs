using UnityEngine;

/// <summary>
/// Homing missile that turns toward its target every frame and explodes once the target is gone.
/// </summary>
public class SamMissile : Projectile {

    public GameObject explosion;
    public Transform target;
    public float distance;


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        goStraightTillRange();
        // A destroyed target compares as false, so losing it triggers Explode instead of steering.
        if (target)
        {
            transform.LookAt(target);
        }
        else
        {

            Explode();
        }
    }

    override public void Explode()
    {
        Instantiate(explosion, transform.position, Quaternion.identity);
        // Stops Update, so the missile explodes once while the delayed destroy waits.
        enabled = false;
        Destroy(gameObject, 0.5f);
    }

    void OnDestroy()
    {
        GetComponent<MeshRenderer>().enabled = false;
        }
}
