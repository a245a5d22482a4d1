/*
 * Pulses the object's material "_EmisColor" between its starting value and targetColor, back and
 * forth, forever.
 */
using UnityEngine;
using System.Collections;

public class LerpColorScript : MonoBehaviour {

    public Color targetColor;
	// Use this for initialization
	void Start () {
        LerpToColorAndBack();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void LerpToColorAndBack()
    {
        StartCoroutine(LerpColor(targetColor));
    }
    /// <summary>
    /// Each step lerps from the current color with a rising t (0, 0.04, 0.08…), so it moves faster
    /// near the end. Color.Lerp clamps t to 1, so after about 26 steps of 0.04 s the color equals
    /// the target exactly and the loop exits. The very first step, at t 0, leaves the color
    /// unchanged.
    /// </summary>
    IEnumerator LerpColor(Color targetColor)

    {
        MeshRenderer mesh = this.gameObject.GetComponent<MeshRenderer>();
        Color initialColor = mesh.material.GetColor("_EmisColor");
       
        Color currentColor = initialColor;
       
        float progress = 0f;
        float increment = 0.04f;
        bool reverse = false;

       

        // The loop has no exit, so the coroutine runs until the object is disabled or destroyed.
        while ( true)
        {
            if(reverse == false)
            {
                while (currentColor != targetColor)
                {
                    currentColor = Color.Lerp(currentColor, targetColor, progress);
                    progress += increment;
                    this.gameObject.GetComponent<MeshRenderer>().material.SetColor("_EmisColor", currentColor);
                    yield return new WaitForSeconds(increment);
                }
                reverse = true;
                progress = 0f;
            }
            else
            {
                while (currentColor != initialColor)
                {
                    currentColor = Color.Lerp(currentColor, initialColor, progress);
                    progress += increment;
                    this.gameObject.GetComponent<MeshRenderer>().material.SetColor("_EmisColor", currentColor);
                    yield return new WaitForSeconds(increment);

                }

                reverse = false;
                progress = 0f;
            }

        }

      
    }
}
