/*
 * Main-menu buttons. New game deletes the saved player file, if it exists, before loading build
 * index 1; continue loads index 3.
 */
using UnityEngine;

public class MainMenu : PlayerData
{ 

    // Use this for initialization
    void Start()
    {
       

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Exit()
    {
        Application.Quit();
    }

    public void NewGame()
    {

        // The delete goes through PlayerData, so New Game always starts without a save.
        if (IsFileOnDisk())
        {
            DeletePlayerInfo();
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);

    }

    public void ContinueGame()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(3);
    }

    public void Options()
    {

    }



}
