using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flies straight until its range runs out, then explodes.
/// </summary>
public class CannonProjectile : Projectile
{


    public GameObject explosion;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Movement and range are handled in the base Projectile class.
        goStraightTillRange();
    }





    public override void Explode()
    {
        Instantiate(explosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }




}
