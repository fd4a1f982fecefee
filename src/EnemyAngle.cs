/*
 * Runs in edit mode as well as play mode. Each frame it logs which labelled range the cross
 * product of the forward axis and the offset from the target falls in, and draws a red line to the
 * target. Static helpers give the 2D angle from one point to another.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EnemyAngle : MonoBehaviour
{
    public Transform target;

    // Update is called once per frame
    void Update()
    {
        var dir = transform.position - target.position;
        var point = transform.forward;
        var cross = Vector3.Cross(point, dir);
        // Only the x and y signs are tested. A zero component matches whichever branch comes
        // first, and z is ignored.
        if (cross.x <=0 && cross.y>=0)
        {
            Debug.Log("180-270");
        }
        else if (cross.x <= 0 && cross.y <= 0)
        {
            Debug.Log("90-180");
        }
        else if (cross.x >= 0 && cross.y >= 0)
        {
            Debug.Log("270-360");
        }
        else if (cross.x >= 0 && cross.y <= 0)
        {
            Debug.Log("0-90");
        }

        Debug.DrawLine(transform.position, target.position, Color.red);

    }

    public static float AngleInRad(Vector3 vec1, Vector3 vec2)
    {
        // Uses only x and y. For example, from (0,0) to (0,1) gives atan2(1,0) = π/2, which
        // AngleInDeg turns into 90.
        return Mathf.Atan2(vec2.y - vec1.y, vec2.x - vec1.x);
    }

    public static float AngleInDeg(Vector3 vec1, Vector3 vec2)
    {
        return AngleInRad(vec1, vec2) * 180 / Mathf.PI;
    }
}
