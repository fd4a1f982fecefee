/*
 * Moves this object through the points in order at moveSpeed, wrapping from the last point back to
 * the first, until timer runs out. The x scale is flipped on the way back to point 0 and restored
 * on reaching it. When time is up, a Bird destroys its parent object; anything else sets the
 * "default" animator trigger and stops updating. A zero timer disables the component from the
 * start.
 */
using UnityEngine;

public class MoveTo : MonoBehaviour {

    [Tooltip("How fast should object move between points")]
    public float moveSpeed;
    [Tooltip("Between which points (icons recommended)")]
    public Transform[] points;
    [Tooltip("Moving for how long, if 0f then disable")]
    public float timer;

    int pointSelection;
    Transform currentPoint;
    float orgLocalScale;
    Animator anim;
    AnimatedObject animObj;

    // Use this for initialization
    void Start () {
        currentPoint = points[pointSelection];
        orgLocalScale = transform.localScale.x;
        anim = gameObject.GetComponent<Animator>();
        animObj = gameObject.GetComponent<AnimatedObject>();
        if (timer == 0f)
        {
            enabled = false;
        }
    }

    void MoveObject()
    {
        // MoveTowards lands exactly on the target once it is within one step, so the equality test
        // below can succeed.
        gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, currentPoint.position, Time.deltaTime * moveSpeed);

        if (gameObject.transform.position == currentPoint.position)
        {
            // Reaching point 0 restores the original facing, and reaching the last point flips x
            // so the object faces back while heading to point 0.
            if (pointSelection == 0)
            {
                gameObject.transform.localScale = new Vector3(orgLocalScale, transform.localScale.y, transform.localScale.z);
            }
            pointSelection++;
            if (pointSelection == points.Length)
            {
                pointSelection = 0;
                gameObject.transform.localScale = new Vector3(orgLocalScale * -1f, transform.localScale.y, transform.localScale.z);
            }
            currentPoint = points[pointSelection];
        }
    }

    // Update is called once per frame
    void Update () {
        // The timer counts down in seconds; a timer of 5 keeps the object moving for about 5
        // seconds.
        timer -= Time.deltaTime;
        if (timer > 0f)
        {
            MoveObject();
        }
        else
        {
            if (animObj.myAnimatedObj == AnimatedObject.AnimatedObj.Bird)
            {
                Destroy(gameObject.transform.parent.gameObject);
            }
            else
            {
                anim.SetTrigger("default");
                enabled = false;
            }
        }
    }
}
