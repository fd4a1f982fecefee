using System.Collections.Generic;
using UnityEngine;

// Attach this component to any object to place on circle all of its children's objects which has a TowerAction component.
// If one the children's object does not have any TowerAction component, it won't be positioned. 
public class TowerActionsInspector : MonoBehaviour
{
    [Range(0, 5)]
    public float radialDistance = 1.4f; // Distance to the center of the circle.
    [Range(0, 360)]
    public float angleOffset = 180;
    public List<TowerAction> actions = new List<TowerAction>(); // List of every valid childs.

    /// <summary>
    /// Children are re-collected every frame, so added or removed actions are re-spaced at once.
    /// </summary>
    void Update()
    {
        // Find all children with a TowerAction component.
        actions.Clear();
        foreach (TowerAction action in GetComponentsInChildren<TowerAction>())
        {
            actions.Add(action);
        }
        PlaceAround();
    }

    void PlaceAround()
    {
        // With 4 actions they sit 90 degrees apart. With no actions the loop never runs.
        float angle = 360f / actions.Count; // Angle between each object
        for (int i = 0; i < actions.Count; i++)
        {
            float radAngle = (angleOffset + i * angle) * Mathf.Deg2Rad;
            // Sin gives x and Cos gives y, so 0 degrees points up and angles run clockwise. An
            // offset of 180 puts the first action directly below, at (0, -radialDistance).
            actions[i].transform.localPosition = new Vector2(Mathf.Sin(radAngle), Mathf.Cos(radAngle)) * radialDistance;
        }
    }
}
