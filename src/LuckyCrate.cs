/*
 * A crate that, when damaged, reports "CrateHit" with its type to the level master, then spawns an
 * explosion and removes itself. The level master is found by tag at Start.
 */
using UnityEngine;

public class LuckyCrate : MonoBehaviour
{
    public LevelMaster levelMaster;
    public GameObject explosion;
    // Use this for initialization
    void Start()
    {
        levelMaster = GameObject.FindWithTag("LevelMaster").GetComponent<LevelMaster>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void TakeDamage(int damage)
    {
        // The damage value is ignored; any hit destroys the crate.
        levelMaster.ReceiveEvent("CrateHit", getCrateType(), this.gameObject.transform);
        Explode();
    }

    void Explode()
    {
        Instantiate(explosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    private int getCrateType()
    {
        return 1;
    }
}
