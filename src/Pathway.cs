/*
 * Answers queries about the Waypoint components under this object: the one nearest a position, the
 * next one by sibling order, the previous one's position, and the remaining path length. Order
 * comes from GetComponentsInChildren or from sibling indices, so hierarchy order defines the path.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Pathway : MonoBehaviour {
	public Waypoint GetNearestWaypoint(Vector3 position) {
		float currentDistance = float.MaxValue;
		Waypoint nearest = null;

		Waypoint[] waypoints = GetComponentsInChildren<Waypoint>();
		for (var i = 0; i < waypoints.Length; i++) {
			Waypoint w = waypoints[i];
			if (w.GetHashCode() != GetHashCode()) {
				Vector3 diff = position - w.transform.position;
                float distance = diff.magnitude;
                if (distance < currentDistance) {
                    currentDistance = distance;
                    nearest = w;
                }
			}
		}
		return nearest;
    }
	public Waypoint GetNextWaypoint(Waypoint currentWaypoint, bool loop)
	{
		Waypoint next = null;
		// Uses the sibling index, so waypoints are expected to be direct children. Example: with 5
		// children, index 4 wraps to 0, which gives null unless loop is set.
		int nextWaypointIndex = currentWaypoint.transform.GetSiblingIndex();
		if (nextWaypointIndex < transform.childCount - 1) {
			nextWaypointIndex++;
		} else {
			nextWaypointIndex = 0;	
		}
		if (loop || nextWaypointIndex != 0) {
			next = transform.GetChild(nextWaypointIndex).GetComponent<Waypoint>();
		}
		return next;
	}
	public Vector3 GetLastWaypoint(Waypoint currentWaypoint)
	{
		Waypoint[] arrayWaypoints = GetComponentsInChildren<Waypoint>();
		Vector3 secondLastWayPoint = Vector3.zero;
		for (int i = 0; i < arrayWaypoints.Length; i++) {
			if (arrayWaypoints[i] == currentWaypoint) {
				// For the first waypoint, i becomes 1, so the first waypoint's own position is
				// returned. Vector3.zero is returned if currentWaypoint is not found.
				if (i <= 0) {
					i = 1;
				}
				secondLastWayPoint = arrayWaypoints[i-1].transform.position;
			}
		}
		return secondLastWayPoint;
	}




	public float GetPathDistance (Waypoint fromWaypoint) {
		Waypoint[] waypoints = GetComponentsInChildren<Waypoint>();

        float distance = 0f;
        bool addDistance = false;
        for (int i = 0; i< waypoints.Length; i++) {
            if (addDistance) {
                // Assigning to Vector2 drops z, so the sum is the 2D length from fromWaypoint to
                // the last waypoint. It is 0 if fromWaypoint is absent or is the last one.
                Vector2 diff = waypoints[i].transform.position - waypoints[i-1].transform.position;
                distance += diff.magnitude;
            }
            if (waypoints[i] == fromWaypoint) {
                addDistance = true;
            }
        }

        return distance;
    }
}
