/*
 * On a Danger-tagged trigger, asks the manager's PlayerRespawn to respawn, leaves a splatter and
 * destroys this player.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour {

    PlayerRespawn p_spawner;

    public GameObject splatterPrefab;

    public string managerName;

    void Awake() {
        // Found once in Awake; with no match, p_spawner stays null.
        if (GameObject.Find(managerName)) {
            p_spawner = GameObject.Find(managerName).GetComponent<PlayerRespawn>();
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject.tag == "Danger") {
            p_spawner.StartRespawn();
            Instantiate(splatterPrefab, transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
    }
}
