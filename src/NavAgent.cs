/*
 * Moves the object toward destination each FixedUpdate at speed, turns a Defender's sprite to face
 * its movement, and shows the selection indicator on enemies. A slow-down counts as running while
 * speed differs from the speed read in Start. While it runs, slowDown counts down, and once it
 * drops below zero, speed and animator speed are restored. setSlowDown sets the timer and the flag
 * but does not change speed.
 */
using UnityEngine;

public class NavAgent : MonoBehaviour {
    public float speed = 1f;
    public GameObject selectedIndicator;
    [HideInInspector]
    public bool move = true;
    [HideInInspector]
    public bool turn = true;
    public bool isSlowDownActive;

    public bool isEnemySelected;
    [HideInInspector]
    public Vector2 destination;
    [HideInInspector]
    public Vector2 velocity;

    Vector2 prevPosition;
    private float originalSpeed;
    private Animator anim;
    private float originalAnimatorSpeed;
    public float originalSlowDown;
    public float slowDown;

    void Start () {
        anim = GetComponent<Animator>();
        // The baseline speeds are captured once in Start, so any speed set before Start becomes
        // the normal speed.
        originalSpeed = speed;
        originalAnimatorSpeed = anim.speed;
    }

    public float getOriginalSpeed() {
        return originalSpeed;
    }

    public float getOriginalAnimatorSpeed() {
        return originalAnimatorSpeed ;
    }

    public void setSlowDown(float slowDown) {
        originalSlowDown = slowDown;
        this.slowDown = slowDown;
        isSlowDownActive = true;
    }

    void OnEnable() {
        prevPosition = transform.position;
    }

    void FixedUpdate() {

        // isSlowDownActive is cleared only on a step where speed already equals originalSpeed, so
        // it stays true for one more FixedUpdate after the restore.
        if (speed != originalSpeed) {
            slowDown -= Time.deltaTime;
            if (slowDown < 0f) {
                speed = originalSpeed;
                anim.speed = 1f;
            } 
        } else {
            isSlowDownActive = false;
        }


        if (move) {
            // MoveTowards stops exactly on destination once within one step, so exact position
            // comparisons against it can succeed.
            transform.position = Vector2.MoveTowards(transform.position, destination, speed * Time.fixedDeltaTime);
        }
        if (turn) {
            SetSpriteDirection(destination - (Vector2)transform.position);
        }
        // selectedIndicator is only touched for Enemy and FlyingEnemy tags, so other objects may
        // leave it unset.
        if (gameObject.tag == "Enemy" || gameObject.tag == "FlyingEnemy") {
            selectedIndicator.SetActive(isEnemySelected);
        }
        prevPosition = transform.position;
    }

    void SetSpriteDirection(Vector2 direction) {
        // Only Defender-tagged objects are flipped, and a zero x direction leaves the scale
        // unchanged.
        if (gameObject.tag != "Defender") {
            return;
        }
        // The sign of localScale.x holds the facing and is flipped only when it disagrees with the
        // direction, so repeated calls never toggle it back and forth.
        if (direction.x > 0) {
            if (transform.localScale.x < 0) {
                // Model is facing right.
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
        } else if (direction.x < 0) {
            if (transform.localScale.x > 0) {
                // Model is Facing left.
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
        }
    }

    public void LookAt(Vector2 direction) {
        SetSpriteDirection(direction);
    }

    public void LookAt(Transform target) {
        SetSpriteDirection(target.position - transform.position);
    }
}
