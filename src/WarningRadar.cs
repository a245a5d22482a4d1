/*
 * A radar ring that grows to six times its scale over about a second, snaps back, repeats the
 * given number of times, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class WarningRadar : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ScaleCircleOverTime(int seconds)
    {StartCoroutine(ScaleOverTime(seconds));}

    /// <summary>
    /// currentTime is reset after each pass, so each repetition restarts from the original scale.
    /// Zero times destroys the object on the first resume.
    /// </summary>
    IEnumerator ScaleOverTime(int times)
    {
        Vector3 originalScale = gameObject.transform.localScale;
        Vector3 destinationScale = originalScale * 6;

        float time = 1f;
        float currentTime = 0f;

        for (int i = 0; i < times; i++)
        {
           
            do
            {
              gameObject.transform.localScale = Vector3.Lerp(originalScale, destinationScale, currentTime / time);
              currentTime += Time.deltaTime;
              yield return null;
            } while (currentTime <= time);

            currentTime = 0f;
        }
       
        Destroy(gameObject);
        
    }
}
