/*
 * Subtracts physical plus magic damage from hitpoints and destroys the object once they reach 0 or
 * below.
 */
using UnityEngine;

public class DamageTaker : MonoBehaviour
{
    public int hitpoints;

    public void TakeDamage(int damage, int magicDmg)
    {
        hitpoints -= damage + magicDmg;
        if (hitpoints <= 0)
        {
            Destroy(gameObject);
        }
    }
}
