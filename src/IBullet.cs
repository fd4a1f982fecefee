/*
 * Holds damage and magic damage values and fires at a target.
 */
using UnityEngine;

public interface IBullet
{
    void SetDamage(int damage, int magicDmg);
    int GetDamage();
    int GetMagicDmg();

    void Fire(Transform target);
}
