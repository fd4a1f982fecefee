/*
 * Contract for anything that can attack a given target transform.
 */
using UnityEngine;

public interface IAttack
{
    void Attack(Transform target);
}
