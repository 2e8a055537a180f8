/*
 * Fades the sprite's alpha up or down while vertical input is held, one step per swapCD seconds;
 * invert flips the direction.
 */
using UnityEngine;

public class ColorSwap : MonoBehaviour {
    public SpriteRenderer SR;
    public PlayerInput P_input;
    Color tempColor;
    public int invert;
    public float swapDec;
    public float swapCD;
    float timer;
    // Start is called before the first frame update
    void Start() {
        timer = 0f;
    }

    // Update is called once per frame
    void Update() {
        timer -= Time.deltaTime;
        timer = Mathf.Clamp(timer, 0f, swapCD);
        if (P_input.vertical != 0 && timer <= 0f) {
            SwapColors(Mathf.Sign(P_input.vertical));
        }
    }

    void SwapColors(float direction) {
        tempColor = SR.color;
        // With swapDec 0.25, invert 1 and vertical -1, alpha drops 0.25 per step, clamped to 0–1.
        tempColor.a += direction * swapDec * invert;
        tempColor.a = Mathf.Clamp(tempColor.a, 0, 1);
        SR.color = tempColor;
        timer = swapCD;
    }
}
