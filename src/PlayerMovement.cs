/*
 * Moves the body by its own velocity each physics step. Input sets horizontal speed, a jump sets
 * vertical speed when grounded, and gravity (stronger when falling) pulls down while airborne.
 * Stage contacts set onGround and zero vertical speed; falling below y -8 wraps the player to the
 * top.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

    public Rigidbody2D RB;

    public PlayerInput P_input;

    public GameObject attackTrigger;

    public float moveSpeed;

    public bool onGround;
    public float maxGravity;

    public float gravity, downGravity;
    public float jumpForce;
    public Vector2 velocity;
    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update() {
        RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector3.down, 0.7f);
        Debug.DrawRay(transform.position, Vector3.down * 0.7f, Color.red);

        // The attack trigger is on only when the 0.7-unit downward ray hits nothing.
        attackTrigger.SetActive(!hit);
    }

    private void FixedUpdate() {
        velocity.x = P_input.horizontal * moveSpeed;

        if (P_input.jump && onGround) {
            velocity.y = jumpForce;
        }

        // Gravity stops once velocity.y reaches maxGravity, which caps fall speed.
        if (!onGround && velocity.y > maxGravity) {
            if (velocity.y > 0f) {
                velocity.y -= gravity * Time.deltaTime;
            } else {
                velocity.y -= downGravity * Time.deltaTime;
            }
        }

        RB.MovePosition(RB.position + velocity * Time.deltaTime); // Move character to next position

        //flip / teleport over the top
        if (transform.position.y < -8) {
            Vector3 tempPos = transform.position;
            // y -8.2 becomes 8.2, and x is clamped to ±1.4.
            tempPos.y *= -1;
            tempPos.x = Mathf.Clamp(tempPos.x, -1.4f, 1.4f);
            transform.position = tempPos;
        }
    }

    private void OnCollisionStay2D(Collision2D other) {
        if (other.gameObject.tag == "Stage") {
            // A contact more than 0.2 below centre counts as floor; one more than 0.3 above counts
            // as ceiling.
            if (other.contacts[0].point.y < transform.position.y - 0.2f) {
                onGround = true;
                velocity.y = 0f;
            } else if (other.contacts[0].point.y > transform.position.y + 0.3f) {
                velocity.y = 0f;
            }
        }
    }

    private void OnCollisionExit2D(Collision2D other) {
        if (other.gameObject.tag == "Stage") {
            onGround = false;
        }
    }
}
