using UnityEngine;

/// <summary>
/// The projectile AttackRanged fires. It flies to its target and hits it, or everything in its
/// AOE's splash. A projectile named "...Slow" also slows the target.
/// </summary>
public class Bullet : MonoBehaviour, IBullet
{
    public float speed = 10f;
    public float slowFactor = 0.5f;
    public float slowDuration = 2f;

    int damage;
    int magicDmg;
    Transform target;

    public void SetDamage(int damage, int magicDmg)
    {
        this.damage = damage;
        this.magicDmg = magicDmg;
    }

    public int GetDamage()
    {
        return damage;
    }

    public int GetMagicDmg()
    {
        return magicDmg;
    }

    public void Fire(Transform target)
    {
        this.target = target;
    }

    void Update()
    {
        // The target is gone (destroyed or never set).
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        transform.position = Vector2.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
        // MoveTowards lands exactly on the target once the step covers the distance.
        if ((Vector2)transform.position == (Vector2)target.position)
        {
            Hit();
        }
    }

    void Hit()
    {
        AOE aoe = GetComponent<AOE>();
        if (aoe != null)
        {
            Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, aoe.splash);
            foreach (Collider2D collider2D in enemies)
            {
                if (collider2D.CompareTag("Enemy") || collider2D.CompareTag("FlyingEnemy"))
                {
                    DamageTaker damageTaker = collider2D.GetComponent<DamageTaker>();
                    if (damageTaker != null)
                    {
                        damageTaker.TakeDamage(GetDamage(), GetMagicDmg());
                    }
                }
            }
        }
        else
        {
            DamageTaker damageTaker = target.GetComponent<DamageTaker>();
            if (damageTaker != null)
            {
                damageTaker.TakeDamage(GetDamage(), GetMagicDmg());
            }
        }

        if (name.Replace("(Clone)", "").EndsWith("Slow"))
        {
            SlowDown();
        }

        Destroy(gameObject);
    }

    void SlowDown()
    {
        NavAgent navAgent = target.GetComponent<NavAgent>();
        if (navAgent == null)
        {
            return;
        }
        // NavAgent only counts the duration down; the speed is lowered here.
        navAgent.speed = navAgent.getOriginalSpeed() * slowFactor;
        Animator anim = target.GetComponent<Animator>();
        if (anim != null)
        {
            anim.speed = navAgent.getOriginalAnimatorSpeed() * slowFactor;
        }
        navAgent.setSlowDown(slowDuration);
    }
}
