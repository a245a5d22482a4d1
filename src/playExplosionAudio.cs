using UnityEngine;

public class playExplosionAudio : MonoBehaviour
{
    private AudioSource audio; // if it is not a public variable I have to set it at the start
    // Use this for initialization
    void Start()
    {
        // Plays once on spawn and needs an AudioSource on the same object.
        audio = GetComponent<AudioSource>();
        audio.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
