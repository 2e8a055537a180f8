/*
 * Reads the named axes and buttons every frame into public fields that other components poll.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {

    [Header("Input names")]

    public string jumpInput;
    public string attackInput, horizontalAxis, verticalAxis;

    [Header("varibles")]
    public float horizontal, vertical;
    public bool jump, attack;
    void Start() {

    }

    // Update is called once per frame
    void Update() {

        horizontal = Input.GetAxis(horizontalAxis);

        // The raw axis has no smoothing, unlike horizontal.
        vertical = Input.GetAxisRaw(verticalAxis);

        // jump and attack stay true from press until release, so they act as held flags.
        if (Input.GetButtonDown(jumpInput)) {
            jump = true;
        }
        if (Input.GetButtonUp(jumpInput)) {
            jump = false;
        }

        if (Input.GetButtonDown(attackInput)) {
            attack = true;
        }
        if (Input.GetButtonUp(attackInput)) {
            attack = false;
        }
    }
}
