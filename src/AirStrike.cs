using UnityEngine;

/// <summary>
/// Placed where the player clicks: starts the spell effect (SpellPath) at its own position with
/// its stats, then removes itself.
/// </summary>
public class AirStrike : MonoBehaviour
{
    public int damage;
    public int magicDamage;
    public float splash;
    public float critical;
    public GameObject spellEffect;

    public void setDamage(int damage)
    {
        this.damage = damage;
    }

    public void setMagicDamage(int magicDamage)
    {
        this.magicDamage = magicDamage;
    }

    public void setSplash(float splash)
    {
        this.splash = splash;
    }

    public void setCrtical(float critical)
    {
        this.critical = critical;
    }

    void Start()
    {
        GameObject effect = Instantiate(spellEffect, transform.position, Quaternion.identity);
        SpellPath path = effect.GetComponent<SpellPath>();

        // A critical hit doubles the physical damage.
        int strikeDamage = damage;
        if (Random.value < critical)
        {
            strikeDamage = damage * 2;
        }
        path.SetDamage(strikeDamage, magicDamage);
        path.SetRadius(splash);
        path.SetTargetLocation(transform.position);

        Destroy(gameObject);
    }
}
