/*
 * A straight-flying bullet with three impact effects: enemy hit, terrain and rocks. Each impact
 * spawns its own prefab and destroys the bullet. Movement comes from goStraightTillRange every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinigunProjectile : Projectile
{

   
    public GameObject explosion;
    public GameObject terrainExplosion;
    public GameObject rocksExplosion;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        goStraightTillRange();
    }

  



    public override void Explode()
    {
        Instantiate(explosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    public override void ExplodeOnTerrain()
    {
        Instantiate(terrainExplosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    public override void ExplodeOnRocks()
    {
        Instantiate(rocksExplosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }






}
