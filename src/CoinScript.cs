using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for clickable coins that spin, report their value once when collected, pop upward and
/// shrink away.
/// </summary>
public class CoinScript : MonoBehaviour {

    public LevelMaster levelMaster;

    private AudioSource audioSource;
    public AudioClip coinSound;

    // this bool fix the bug when two bullet hits the coind
    // so that the first one erases the GO and the 2+ rise a warning
    // since they can't find the scaledown and destroy function
    private bool taken;

    public float rotationsPerMinute = 20.0f;

	// Use this for initialization
	void Start () {
        taken = false;
        levelMaster = GameObject.FindWithTag("LevelMaster").GetComponent<LevelMaster>();
        audioSource = GetComponent<AudioSource>();
    }
	
	// Update is called once per frame
	void Update () {
		// Turns 6 degrees per second for each rpm. At 20 rpm that is 120°/s, one turn every 3 s.
		transform.Rotate(0, 6.0f * rotationsPerMinute * Time.deltaTime, 0);

        
    }

    public void CoinCollected()
    {
        // The value is reported only on the first collection. Later calls still run Explode.
        if (!taken)
        {
            taken = true;
            audioSource.clip = coinSound;
            audioSource.Play();
            SignalCoinValue();
        }
        Explode();
    }

    public virtual void SignalCoinValue()
    {
        
    }

    void Explode()
    {
        Collider coll = gameObject.GetComponent<Collider>();
        if (coll.GetComponent<Rigidbody>() != null)
        {
            Rigidbody rb = coll.GetComponent<Rigidbody>();
            // Impulse of 15 along the coin's up, applied only if it has a Rigidbody.
            rb.AddForce(transform.up * 15.0f, ForceMode.Impulse);
        }

        StartCoroutine(this.ScaleOverTime(1));
    }

    IEnumerator ScaleOverTime(float time)
    {
        Vector3 originalScale = gameObject.transform.localScale;
        // Shrinks to one sixth of its scale over `time` seconds (1 s here), then destroys the
        // coin.
        Vector3 destinationScale = originalScale/6.0f;

        float currentTime = 0.0f;
        do
        {
            gameObject.transform.localScale = Vector3.Lerp(originalScale, destinationScale, currentTime / time);
            currentTime += Time.deltaTime;
            yield return null;
        } while (currentTime <= time);
        Destroy(gameObject); // take the coin off
    }
}
