/*
 * Shifts a UI Shadow offset while a button is pressed and restores it on release; Start must run
 * first to record the base offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShadowAnimation : MonoBehaviour
{

    public Shadow shadowScript;
    public int distanceDelta;
    private Vector2 baseDistance;

    void Start()
    {
        shadowScript = GetComponent<Shadow> ();
        baseDistance = shadowScript.effectDistance;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PushButton() {
        // Example: base (1,-1) with delta 2 gives (-1,1).
        shadowScript.effectDistance = new Vector2(baseDistance.x - distanceDelta, baseDistance.y + distanceDelta);
    }

    public void ReleaseButton() {
        shadowScript.effectDistance = baseDistance;
    }
}
