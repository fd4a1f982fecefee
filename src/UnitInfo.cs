/*
 * Holds a unit's secondary text as a plain component field.
 */
using UnityEngine;

public class UnitInfo : MonoBehaviour
{
    public string secondaryText;
}
