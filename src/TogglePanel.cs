/*
 * Flips a panel on or off and resumes paused game time.
 */
using UnityEngine;

public class TogglePanel : MonoBehaviour {

    public void Toggle(GameObject panel)
    {
        panel.SetActive(!panel.activeSelf);
        if (Time.timeScale == 0)
        {
            Time.timeScale = 1;
        }
    }
}
