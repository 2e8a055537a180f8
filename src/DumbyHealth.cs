using UnityEngine;
using UnityEngine.UI;

public class DumbyHealth : MonoBehaviour {
    public GameObject splatPrefab;

    public ColorSwap playerChanger;

    public Text controlText;

    public string nextInstructions;

    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update() { }

    /// <summary>
    /// Hitting a hazard unlocks colour swapping for the player and advances the tutorial text.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Danger") {
            Instantiate(splatPrefab, transform.position, Quaternion.identity);
            playerChanger.enabled = true;
            controlText.text = nextInstructions;
            // Destroying the dummy last, after its splat and text change, keeps this from firing
            // again.
            Destroy(gameObject);
        }
    }
}
