/*
 * Shows the renderer briefly on each Flash call, hiding it again after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlashSprite : MonoBehaviour
{
    public bool isActive;
    public float seconds;

    public Renderer rend;

    void Start()
    {
        // Replaces any inspector value, so every flash lasts half a second.
        seconds = 0.5f;
        rend = GetComponent<Renderer>();
        rend.enabled = false;
    }

    public void Flash()
    {

        StartCoroutine(FlashForSeconds(seconds));

    }

    IEnumerator FlashForSeconds(float seconds)
    {
        rend.enabled = true;
        yield return new WaitForSeconds(seconds);
        rend.enabled = false;
    }
}
