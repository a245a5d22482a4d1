/*
 * Base behaviour for shots: movers call goStraightTillRange each frame to advance along local
 * forward and destroy themselves after myRange, and the spawning weapon sets owner and damage by
 * message. On trigger contact the owner tag picks the rules: turret shots hit enemy box colliders
 * or burst on terrain and rocks, while enemy shots hit turrets, the camera, walls and base
 * structures. Explode, ExplodeOnTerrain and ExplodeOnRocks do nothing here and are overridden for
 * effects.
 */
using UnityEngine;

public class Projectile: MonoBehaviour, IExplodable {

    public float mySpeed;
    public float myRange;
    public int myDamage;

    protected float myDist;
    private string owner;

    protected void goStraightTillRange () {
        transform.Translate(Vector3.forward * Time.deltaTime * mySpeed);
        // myDist sums the distance travelled; with mySpeed 50 and myRange 100 the projectile is
        // destroyed after about two seconds.
        myDist += Time.deltaTime * mySpeed;
        if (myDist >= myRange)
        {
            Destroy(gameObject);
        }
    }

    public void setDamage(int damage)
    {
        myDamage = damage;
    }

    protected void setOwner (string str)
    {
        owner = str;
    }

    protected string getOwner()
    {
        return owner;
    }

    /// <summary>
    /// Only box colliders count as hit areas below; the type is read from the ToString text, and
    /// other types give null.
    /// </summary>
    protected string getColliderType(string str)
    {
        if (str.Contains("SphereCollider")) { return "SphereCollider"; }
        if (str.Contains("BoxCollider")) { return "BoxCollider"; }
        if (str.Contains("Capsule")) { return "CapsuleCollider"; }
        return null;
    }

    protected void OnTriggerEnter(Collider other)
    {
        if (owner == "DefenseTurret")
        {
            if (other.gameObject.tag == "AirEnemy" || other.gameObject.tag == "Enemy")
            {
                if (getColliderType(other.ToString()) == "BoxCollider")
                {
                    other.SendMessage("TakeDamage", myDamage);
                    Explode();
                }
            }
            else if (other.gameObject.tag == "Terrain")
            {
                ExplodeOnTerrain();
            }
            else if (other.gameObject.tag == "Rocks")
            {
                ExplodeOnRocks();
            }
        }
        
        else if (owner == "Enemy"  || owner == "AirEnemy")
        {
            // These are separate ifs, not else-if: Destroy takes effect at frame end, so the later
            // checks still run, but their tags differ, so only one applies.
            if (other.gameObject.tag == "DefenseTurret" || other.gameObject.tag == "MainCamera")
            {
                if (getColliderType(other.ToString()) == "BoxCollider")
                {
                    other.SendMessage("TakeDamage", myDamage);
                    Destroy(gameObject);
                }
            }

            if (other.gameObject.tag == "Wall" && getColliderType(other.ToString()) == "BoxCollider")
            {
                Explode();
                other.SendMessage("TakeDamage", myDamage);
            }

            if (other.gameObject.tag == "BaseStructure")
            {
                if (getColliderType(other.ToString()) == "BoxCollider")
                {
                    Explode();
                    other.SendMessage("TakeDamage", myDamage);
                }
            }
        }

        else
        {
            print("who the hell shot me?");
            this.Explode();
        }
    }

    public virtual void Explode()
    {
        
    }

    public virtual void ExplodeOnTerrain()
    {
        
    }

    public virtual void ExplodeOnRocks()
    {
        
    }
}
