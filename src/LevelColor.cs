using UnityEngine;

public class LevelColor : MonoBehaviour {
    public SpriteRenderer P1_sr, P2_sr; //colored part of the player, so we can set the player color to that backgrounds

    public Camera myCam;
    public Color stageColor;
    /// <summary>
    /// Alpha stays 1 from white, so only the hue is randomized.
    /// </summary>
    void Awake() {
        stageColor = Color.white;
        stageColor.r = UnityEngine.Random.Range(0f, 1f);
        stageColor.g = UnityEngine.Random.Range(0f, 1f);
        stageColor.b = UnityEngine.Random.Range(0f, 1f);
        myCam.backgroundColor = stageColor;
        // Both players start the exact stage colour, so fading alpha is the only thing that
        // reveals them.
        P1_sr.color = stageColor;
        P2_sr.color = stageColor;
    }

}
