/*
 * A coroutine repeatedly grows the object uniformly until its x scale reaches maxSize, waits
 * waitTime, shrinks it back to x scale 1, then waits again. ScaleCircleOverTime starts this loop.
 */
using UnityEngine;
using System.Collections;

public class ScaleOverTime : MonoBehaviour {
	public float maxSize;
	public float growFactor;
	public float waitTime;

	// Use this for initialization
	void Start () {
	
	}

	void ScaleCircleOverTime () {
		StartCoroutine (Scale ());
	}

	IEnumerator Scale ()
	{ // coroutine
		float timer = 0f;
		while (true) {
			while (maxSize > transform.localScale.x) {
					timer += Time.deltaTime;
					// Grows by growFactor units per second, so the last frame can go slightly past
					// maxSize.
					transform.localScale += new Vector3 (1, 1, 1) * Time.deltaTime * growFactor;
					yield return null;
			}
			yield return new WaitForSeconds (waitTime);
			timer = 0f;
			// Shrinks at the same rate until x scale reaches 1 or less.
			while (1f < transform.localScale.x) {
					timer += Time.deltaTime;
					transform.localScale -= new Vector3 (1, 1, 1) * Time.deltaTime * growFactor;
					yield return null;
			}
			timer = 0f;
			yield return new WaitForSeconds (waitTime);
		}
	}
}
