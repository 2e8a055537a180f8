/*
 * Loads build index 0 or 1 and resets timeScale to 1, undoing a pause.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransition : MonoBehaviour {
    public void GoToMainMenu() {
        SceneManager.LoadScene(0);
        Time.timeScale = 1;
    }

    public void GoToGame() {
        SceneManager.LoadScene(1);
        Time.timeScale = 1;
    }

    public void QuitGame() {
        Application.Quit();
    }
}
