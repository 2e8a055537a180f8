using UnityEngine.SceneManagement;
using UnityEngine;

public class PlayerRespawn : MonoBehaviour {

    public GameObject playerPrefab;
    private int lives = 0;

    public GameObject[] healthImages;

    public string winScreenName;
    /// <summary>
    /// Counts deaths: each call increments lives and the fourth loads winScreenName. Earlier calls
    /// spawn a player here, tinted with the main camera's stage color, and show healthImages[lives
    /// - 1].
    /// </summary>
    public void StartRespawn() {
        lives++;
        if (lives > 3) {
            //i win
            SceneManager.LoadScene(winScreenName);
        } else {
            GameObject newPlayer = Instantiate(playerPrefab, transform.position, Quaternion.identity);
            newPlayer.GetComponent<SpriteRenderer>().color = Camera.main.GetComponent<LevelColor>().stageColor;
            healthImages[lives - 1].SetActive(true);
        }
    }
}
