/*
 * Button handlers for the main menu. They show or hide the instruction and level panels, load a
 * scene either by a fixed name or by the name passed in, and quit the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuFunctions : MonoBehaviour {

    public GameObject instructionMenu;
    public GameObject levelMenu;

	public void ShowInstructions(bool show)
    {
        instructionMenu.SetActive(show);
    }

    public void ShowLevels(bool show)
    {
        levelMenu.SetActive(show);
    }

    public void LoadLevel() {
        SceneManager.LoadScene("Piglet Arena");
    }

    public void LoadLevel(string name) {
        SceneManager.LoadScene(name);
    }

    public void QuitGame() {
        Application.Quit();
    }
}
