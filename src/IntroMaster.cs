/*
 * Shows intro hints in a UI text and reveals scene objects on request. WarningRadars are collected
 * from children at Start, and messages are cleared by a timed coroutine. SignalSpawners runs the
 * scale effect on every radar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class IntroMaster : MonoBehaviour {
    public WarningRadar[] WarningRadars;
    public GameObject passage;
    public GameObject turretSphere;
    public Text msg;

	// Use this for initialization
	void Start () {
        WarningRadars = GetComponentsInChildren<WarningRadar>();
        msg.text =  String.Empty;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SignalSpawners(int seconds)
    {
        StartCoroutine(ShowTextForSeconds("enemies incoming this way",5));
        foreach (var wr in WarningRadars)
        {
            wr.ScaleCircleOverTime(seconds);
        }
    }

    public void ShowPassage()
    {
        StartCoroutine(ShowTextForSeconds("Defend the red passage", 5));
        this.passage.GetComponent<Renderer>().enabled = true;
    }

    public void ShowTurret()
    {
        StartCoroutine(ShowTextForSeconds("You're here", 3));
        this.turretSphere.GetComponent<Renderer>().enabled = true;
        this.turretSphere.SendMessage("ScaleCircleOverTime",3);
    }

    public void GoToLevel(int level)
    {
        // The build index is twice the level number, so level 1 loads index 2.
        UnityEngine.SceneManagement.SceneManager.LoadScene(level*2);
    }

    /// <summary>
    /// Each call clears msg after its own delay, whatever text is showing at that moment.
    /// </summary>
    private IEnumerator ShowTextForSeconds(string message, int seconds)
    {
        msg.text = message;
        yield return new WaitForSeconds(seconds);
        msg.text = String.Empty;
    }




}
