/*
 * Moves a spell effect toward a target point set by callers through the public setters. On Start,
 * the object is snapped to the top edge of the camera view at its own x. When it reaches the
 * target height, it damages each Enemy or FlyingEnemy collider within the radius that has a
 * DamageTaker, then fires the Explosion trigger. Each frame, it also schedules its own
 * destruction.
 */
using UnityEngine;

public class SpellPath : MonoBehaviour
{
    Vector2 targetLocation;
    /// <summary>
    /// Set after the first blast, so later frames spent at the target do not deal damage again.
    /// </summary>
    bool isDamage;
    int damage;
    int magicDmg;
    float radius;
    public float spellSpeed = 10;

    public void SetDamage(int damage, int magicDmg)
    {
        this.damage = damage;
        this.magicDmg = magicDmg;
    }

    int GetDamage()
    {
        return damage;
    }

    int GetMagicDmg()
    {
        return magicDmg;
    }

    public void SetRadius(float radius)
    {
        this.radius = radius;
    }

    float GetRadius()
    {
        return radius;
    }

    public void SetTargetLocation(Vector2 targetLocation)
    {
        this.targetLocation = targetLocation;
    }

    Vector2 GetTargetLocation()
    {
        return targetLocation;
    }

    void Start()
    {
        TargetLocation();
    }

    void TargetLocation()
    {
        // Screen point (0, pixelHeight) is the top-left corner. Only its y is kept, so the spell
        // starts at the top of the view.
        Vector2 position = Camera.main.ScreenToWorldPoint(new Vector3(0, Camera.main.pixelHeight, Camera.main.nearClipPlane));  // x= 0
        position.x = transform.position.x;
        transform.position = position;
    }

    void SpellDamage()
    {
        if (isDamage)
            return;

        Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, GetRadius());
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

        isDamage = true;
        gameObject.GetComponent<Animator>().SetTrigger("Explosion");
    }

    private void Update()
    {
        // A zero target counts as unset, so nothing moves or is destroyed until SetTargetLocation
        // supplies a nonzero point.
        if (GetTargetLocation() != Vector2.zero)
        {
            float step = spellSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, GetTargetLocation(), step);
            // MoveTowards lands exactly on the target once the remaining distance is within one
            // step. For example, speed 10 at 0.02 s per frame moves 0.2 units.
            if (transform.position.y == GetTargetLocation().y)
            {
                SpellDamage();
            }

            AnimatorStateInfo currentState = gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
            // Names starting with StrikeFX are removed after 4 seconds. Other objects are removed
            // once the base layer is in a Strike-tagged state, after that state's length.
            if (name.StartsWith("StrikeFX"))
            {
                Destroy(gameObject, 4);
            }
            else if (currentState.IsTag("Strike"))
            {
                Destroy(gameObject, currentState.length);
            }
        }
    }
}
