using UnityEngine;

// questo codice và messo solo negli oggetti che devono interagire
// con il generatore di hint di livelMaster
public class HandleDamage : MonoBehaviour
{
    public LevelMaster lm;

    public GameObject redWhenHit;

    // Use this for initialization
    void Start()
    {
        // Requires an object tagged LevelMaster that has a LevelMaster component.
        lm = GameObject.FindGameObjectWithTag("LevelMaster").GetComponent<LevelMaster>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reports the hit to LevelMaster as a "TakeDamage" event with this transform, then flashes
    /// redWhenHit, which must be assigned.
    /// </summary>
    public void TakeDamage(int damage)
    {
        lm.ReceiveEvent("TakeDamage", damage, transform);
        redWhenHit.SendMessage("Flash");

    }
}
