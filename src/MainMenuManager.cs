/*
 * Marks each player ready once their cover sprite is exactly black (first) or white (second) and
 * clears their instructions. When both are ready, it counts down from three seconds and then loads
 * the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {
    public SpriteRenderer P1_cover, P2_cover;
    bool p1Ready, p2Ready;

    public SceneTransition levelSwap;
    public Text countDownDisplay, p1_insructions, p2_instructions;
    float timer = 3f;
    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update() {
        if (P1_cover.color == Color.black) {
            // Readiness is never reset, so a later color change doesn't undo it.
            p1Ready = true;
            p1_insructions.text = "";
        }

        if (P2_cover.color == Color.white) {
            p2Ready = true;
            p2_instructions.text = "";
        }

        if (p1Ready && p2Ready) {
            timer -= Time.deltaTime;
            countDownDisplay.text = Mathf.RoundToInt(timer).ToString();
            if (timer <= 0f) {
                levelSwap.GoToGame();
            }
        }
    }
}
