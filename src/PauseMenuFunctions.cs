/*
 * Handles pausing and scene changes from the in-game menus. FreezeScene slows time almost to a
 * stop and sets the piglet's paused flag, which stops aiming and launching. While the level-end
 * menu shows, only the flag is set and time keeps running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuFunctions : MonoBehaviour {

    public GameObject pauseMenu;
    public GameObject levelEndMenu;
    public GameObject piglet;

    void Start() {
        // Time.timeScale carries over between scene loads, so each scene start restores normal
        // speed and clears the pause.
        FreezeScene(false);
    }

    void OnGUI() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            OpenPauseMenu(true);
        }
        if(levelEndMenu.activeSelf) {
            // This runs on every GUI event while the level-end menu is shown, so launching stays
            // blocked.
            FreezeScene(true, false);
        }
    }

    public void ReloadScene() {
        FreezeScene(false);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void ExitToMenu() {
        SceneManager.LoadScene("Menu");
    }

    void FreezeScene(bool frozen, bool timeChange = true) {
        if(frozen) {
            if(timeChange) {
                Time.timeScale = 0.001F;
            }
            piglet.GetComponent<PigletScript>().paused = true;
        }
        else {
            if(timeChange) {
                Time.timeScale = 1F;
            }
            piglet.GetComponent<PigletScript>().paused = false;
        }
    }


    public void OpenPauseMenu(bool open) {
        FreezeScene(open);
        pauseMenu.SetActive(open);
    }

}
