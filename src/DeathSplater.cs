/*
 * Shows a random splat sprite; the int Range upper bound is exclusive.
 */
using UnityEngine;

public class DeathSplater : MonoBehaviour {
    public Sprite[] splats;
    public SpriteRenderer SR;
    void Awake() {
        SR.sprite = splats[UnityEngine.Random.Range(0, splats.Length)];
    }
}
