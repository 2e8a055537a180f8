using UnityEngine;

public class PauseScript : MonoBehaviour {
    public GameObject pausePannel;
    bool isPaused;

    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            ToggelPause();
        }
    }

    /// <summary>
    /// Public so a UI button can call it alongside the Escape key.
    /// </summary>
    public void ToggelPause() {
        isPaused = !isPaused;
        pausePannel.SetActive(isPaused);
        if (isPaused) {
            // Scaling time to zero freezes physics and deltaTime; scene loads must restore it to
            // 1.
            Time.timeScale = 0f;
        } else {
            Time.timeScale = 1;
        }
    }
}
