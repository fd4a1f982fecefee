/*
 * On Awake, copies each child of defendPointPrefab under this object, then records every direct
 * child as the list GetDefendPoints returns. This includes any children that were already there.
 */
using System.Collections.Generic;
using UnityEngine;

public class DefendPoint : MonoBehaviour
{
    public GameObject defendPointPrefab;

    List<Transform> defendPlaces = new List<Transform>();

    void Awake()
    {
        foreach (Transform defPoint in defendPointPrefab.transform)
        {
            Instantiate(defPoint.gameObject, transform);
        }
        foreach (Transform child in transform)
        {
            defendPlaces.Add(child);
        }
    }

    public List<Transform> GetDefendPoints()
    {
        // Returns the live list itself, not a copy.
        return defendPlaces;
    }
 
}
