/*
 * Keeps the HUD and menus in step with the game: the public update methods write texts and recolor
 * tick images, while Update handles pause keys and clicks that collect layer 8 objects. Awake
 * finds and hides the menu panels and gathers the images; Start binds texts by child name, so both
 * must run before the update methods are used. The defeat menu sets Time.timeScale to 0 and the
 * scene buttons set it back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UI_GameInfo : MonoBehaviour
{

    public Text debug;
    public Text defensePoints;
    public Text score;
    public Text health;
    public Text wave;
    public Text ammo;
    public Text outOfAmmo;

    public GameObject pauseMenu;
    public GameObject waveEndMenu;
    public GameObject levelEndMenu;
    public GameObject defeatMenu;

    public GameObject ammoBar;
    private Image[] ammoTicks;

    public GameObject healthBar;
    private Image[] healthTicks;

    public GameObject weapons;
    private Image[] weaponIcons;

    public Color normalColor;
    public Color emptyColor;
    public Color lowLevelColor;
    public Color alertColor;

    public float timeScale; // just for debug


    // fill all the variables
    void Awake()
    {
        if (pauseMenu == null) { pauseMenu = GameObject.Find("PauseMenu"); }
        if (waveEndMenu == null) { waveEndMenu = GameObject.Find("WaveEnd"); }
        if (levelEndMenu == null) { levelEndMenu = GameObject.Find("LevelEnd"); }
        if (levelEndMenu == null) { levelEndMenu = GameObject.Find("LevelEnd"); }
       
        // defeatMenu has no lookup by name, so it must be assigned in the inspector; a missing
        // panel here throws.
        pauseMenu.SetActive(false);
        waveEndMenu.SetActive(false);
        levelEndMenu.SetActive(false);
        defeatMenu.SetActive(false);

        // GetComponentsInChildren includes the parent's own Image if it has one and skips inactive
        // children, so the tick count is what is active at Awake.
        if (ammoBar != null) { ammoTicks = ammoBar.GetComponentsInChildren<Image>(); }
        if (healthBar != null) { healthTicks = healthBar.GetComponentsInChildren<Image>(); }
        if (weapons != null) { weaponIcons = weapons.GetComponentsInChildren<Image>(); }
    }

    void Start()
    {
        // find all the messages panels
        Text[] texts = GetComponentsInChildren<Text>();
        // Binds by GameObject name; for a repeated name the last match wins, and a field with no
        // match keeps its inspector value.
        foreach (Text t in texts)
        {
            if (t.name.Equals("Debug")) { debug = t; }
            if (t.name.Equals("Score")) { score = t; }
            if (t.name.Equals("Health")) { health = t; }
            if (t.name.Equals("DefensePoints")) { defensePoints = t; }
            if (t.name.Equals("Wave")) { wave = t; }
            if (t.name.Equals("Ammo")) { ammo = t; }
            if (t.name.Equals("OutOfAmmo")) { outOfAmmo = t; }
        }

        if (outOfAmmo != null)
        {
            // ToggleText flips the current state, so a label that starts enabled is hidden at
            // start.
            ToggleText(outOfAmmo);
        }
    }

    void Update()
    {
        timeScale = Time.timeScale; // just for debug        

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Toggle(pauseMenu);
        }

        if (Input.GetKeyDown(KeyCode.JoystickButton7))
        {
            Toggle(pauseMenu);
        }

        // Clicks cast a ray up to 1000 units from the mouse; anything on layer 8 gets
        // CoinCollected, which needs a receiver on that object.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000.0f))
            {
                if (hit.transform.gameObject.layer == 8)
                {                    
                    hit.transform.gameObject.SendMessage("CoinCollected");
                }
            }
        }
    }

    #region MENU

    public void ShowDefeatMenu()
    {
        Time.timeScale = 0;
        defeatMenu.SetActive(true);
    }

    public void PrintMessage(string message, int seconds)
    {
        // Messages are not queued: an earlier coroutine still clears the text when its own wait
        // ends, and the wait uses scaled time, so it stalls while timeScale is 0.
        StartCoroutine(PrintAndWait(message, seconds));
    }

    IEnumerator PrintAndWait(string message, int seconds)
    {
        debug.text = message;
        yield return new WaitForSeconds(seconds);
        debug.text = string.Empty;
    }

    public void PrintWarning(string message, int seconds)
    {
        StartCoroutine(BlinkMessage(message, seconds));
    }

    IEnumerator BlinkMessage(string message, int seconds)
    {
        // Each pass lasts a full second, so the loop runs for twice the given seconds; with 3 it
        // blinks six times over six seconds.
        for (int i = 0; i < seconds*2; i++)
        {
            debug.text = message;
            yield return new WaitForSeconds(0.5f);
            debug.text = string.Empty;
            yield return new WaitForSeconds(0.5f);
        }
    }
    #endregion

    #region HUD

    public void UpdateDefensePoints(int defPoints)
    {
        defensePoints.text = string.Empty + defPoints;
    }

    public void UpdateScore(string inputScore)
    {
        score.text = string.Empty + inputScore;
    }

    public void UpdateHealth(int healthPoints, int healthLeft)
    {
        health.text = string.Empty + healthPoints;

        if (healthLeft != -1)
        {
            for (int i = healthLeft; i < healthTicks.Length; i++)
            {
                healthTicks[i].color = emptyColor;
            }

            // Integer division happens before CeilToInt, so it rounds down: with 12 ticks the low
            // range is 3 to 4 and the alert range 0 to 2. Above these ranges the lit ticks keep
            // their current color.
            if (healthLeft <= Mathf.CeilToInt(healthTicks.Length / 3) &&
                healthLeft > Mathf.CeilToInt(healthTicks.Length / 6))
            {
                print("energy low");
                for (int i = 0; i < healthLeft; i++)
                {
                    healthTicks[i].color = lowLevelColor;
                }
            }

            if (healthLeft <= Mathf.CeilToInt(healthTicks.Length / 6))
            {
                print("energy very low");
                for (int i = 0; i < healthLeft; i++)
                {
                    healthTicks[i].color = alertColor;
                }
            }
        }
    }

    public void UpdateAmmo(int ammoAmount, int ammoLeft)
    {
        ammo.text = string.Empty + ammoAmount;

        //di default ammoLeft vale -1 max, quindi quando viene inizializzata la UI fai
        //partire i quadretti corrispondenti a 1 e non zero
        if (ammoLeft != -1)
        {
            // Ticks from ammoLeft up are emptied; a value at or above the tick count empties none.
            for (int i = ammoLeft; i < ammoTicks.Length; i++)
            {
                ammoTicks[i].color = emptyColor;
            }

            // With 10 ticks, 10/3 is 3 and 10/6 is 1, so 2 to 3 shows low and 0 to 1 alert.
            if (ammoLeft <= Mathf.CeilToInt(ammoTicks.Length / 3) &&
                ammoLeft > Mathf.CeilToInt(ammoTicks.Length / 6))
            {
                for (int i = 0; i < ammoLeft; i++)
                {
                    ammoTicks[i].color = lowLevelColor;
                }
            }

            if (ammoLeft <= Mathf.CeilToInt(ammoTicks.Length / 6))
            {
                for (int i = 0; i < ammoLeft; i++)
                {
                    ammoTicks[i].color = alertColor;
                }
            }
        }
    }

    public void UpdateWeapons(string name, int[] ammos)
    {
        int i = 0;
        // ammos is read in the same order as the weapon images, so it needs an entry per image,
        // and each image needs an Outline. A weapon that is not selected is greyed when empty, and
        // only selecting it restores normalColor.
        foreach (Image n in weaponIcons)
        {
            if (name.Equals(n.name))
            {
                n.GetComponent<Outline>().enabled = true;
                n.color = normalColor;
            }
            else
            {
                n.GetComponent<Outline>().enabled = false;
                if (ammos[i] <= 0)
                {
                    n.color = emptyColor;
                }
              }
            i += 1;
        }
    }

    public void UpdateWave(string waveText)
    {
        wave.text = string.Empty + waveText;
    }
 

    public void Toggle(GameObject panel)
    {
        // activeInHierarchy is false under an inactive parent, so such a panel is set active even
        // if its own flag is already on.
        panel.SetActive(!panel.activeInHierarchy);
    }

    public void ShowWaveEndMenu()
    {
        Toggle(waveEndMenu);
    }

    public void ShowLevelEndMenu()
    {
        Toggle(levelEndMenu);

    }

    public void ToggleText(Text text)
    {
        if (text.enabled)
        {
            text.enabled = false;
        }
        else
        {
            text.enabled = true;
        }
    }

    #endregion

    public void SetOutOfAmmo(bool isOutOfAmmo)
    {
        outOfAmmo.enabled = isOutOfAmmo;
    }

    #region LEVEL BUTTONS

    public void ExitApplication()
    {
        // Time must be restored first, since the defeat menu leaves it at 0 and timeScale carries
        // over into the loaded scene.
        Time.timeScale = 1;
        SceneManager.LoadScene(0);
    }

    public void RestartLevel()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    #endregion

}
