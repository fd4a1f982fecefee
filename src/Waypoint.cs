/*
 * Marker component with no members; Pathway locates path points through it.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {
}
