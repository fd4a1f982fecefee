/*
 * Fires projectiles at a target once a cooldown has built up in FixedUpdate. Attack checks the
 * slow rule and the cooldown, and Fire plays the sound and an animator trigger. A coroutine then
 * spawns the projectile at the end of the frame from whichever fire point is active and gives it
 * rolled physical and magic damage. The range setter also scales this transform to the radius.
 */
using System;
using System.Collections;
using UnityEngine;

public class AttackRanged : MonoBehaviour, IAttack
{
    public float critical;
    public GameObject arrowPrefab;
    public Transform firePoint;
    public Transform firePoint2;
    public float rangeRadius;
    public int damageMin = 1;
    public int damageMax = 2;
    public int magicDmgMin = 1;
    public int magicDmgMax = 2;
    public float cooldown = 1f;
    public bool canRotate;
    public AiStateAttack AiStateAttackDir;

    Animator anim;
    float cooldownCounter;

    void Awake() {
        anim = GetComponentInParent<Animator>();
        // Starting the counter at the full cooldown lets the first attack fire at once.
        cooldownCounter = cooldown;
        // Writes the damage range, such as "1-2", into the parent's UnitInfo once; the damage
        // setters later do not refresh it.
        transform.parent.GetComponent<UnitInfo>().secondaryText = damageMin.ToString() + '-' +  damageMax.ToString();

    }

    private void FixedUpdate() {
        if (cooldownCounter < cooldown) {
            cooldownCounter += Time.fixedDeltaTime;
        }
    }

    public void setRangeRadius(float rangeRadius) {
        this.rangeRadius = rangeRadius;
        setTransformScale(rangeRadius);
    }

    public void setMinDamage(int damageMin) {
        this.damageMin = damageMin;
    }
    public void setMaxDamage(int damageMax) {
        this.damageMax = damageMax;
    }
    public void setMinMagicDamage(int magicDmgMin) {
        this.magicDmgMin = magicDmgMin;
    }
    public void setMaxMagicDamage(int magicDmgMax) {
        this.magicDmgMax = magicDmgMax;
    }

    public void setCooldown(float cooldown) {
        // A zero cooldown is ignored and the previous value kept.
        if (cooldown == 0f) {
            return;
        }
        this.cooldown = cooldown;
    }

    public void setCrtical(float critical){
        this.critical = critical;
    }

    float getCritical() {
        return critical;
    }

    void setTransformScale(float rangeRadius) {
        transform.localScale = new Vector3(rangeRadius, rangeRadius, rangeRadius);
    }
    int towerDamage() {
        float randomTest = UnityEngine.Random.value;
        // critical works as a chance from 0 to 1: a Random.value below it gives the maximum. The
        // int Random.Range excludes its upper bound, so with 1 and 2 a normal roll is always 1.
        if (randomTest < getCritical()) {
            return damageMax;
        }
        return UnityEngine.Random.Range(damageMin, damageMax);
    }

    int towerMagicDmg() {
        float randomTest = UnityEngine.Random.value;
        if (randomTest < getCritical()) {
            return magicDmgMax;
        }
        return UnityEngine.Random.Range(magicDmgMin, magicDmgMax);
    }

    public void Attack(Transform target) {
        // When the target's NavAgent is already slowed and this prefab's name ends in "Slow", no
        // shot is made and the cooldown is not reset.
        if (target.gameObject.GetComponent<NavAgent>().isSlowDownActive && arrowPrefab.name.EndsWith("Slow")) {
            return;
        }
        // The counter resets before firing, so the next shot needs a full cooldown again.
        if (cooldownCounter >= cooldown) {
            cooldownCounter = 0f;
            Fire(target);
        }

    }

    private void Fire(Transform target) {

        if (target != null) {
            if (anim != null && !canRotate) {
                PlayFireOnce();
                anim.SetTrigger("attackRanged");
            } else if (anim != null && canRotate) {
                PlayFireOnce();
                // With canRotate, the trigger name comes from AiStateAttackDir.getEnemyAngle
                // instead of "attackRanged".
                anim.SetTrigger(AiStateAttackDir.getEnemyAngle());
            } 
        }


        StartCoroutine(waitForNextFrame(target));

    }

    public void PlayFireOnce() {
        GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
    }

    IEnumerator waitForNextFrame(Transform target) {
        // The projectile is spawned at the end of the current frame, after the animator trigger
        // has been set.
        yield return new WaitForEndOfFrame();

        Transform theFirePoint = firePoint;

        // firePoint is used when active, otherwise an active firePoint2. If neither is active, an
        // error is logged and firePoint is still used.
        if (firePoint.gameObject.activeInHierarchy) {
            theFirePoint = firePoint;
        } else if (firePoint2 != null && firePoint2.gameObject.activeInHierarchy) {
            theFirePoint = firePoint2;
        } else {
            Debug.LogError("There is no fire available fire point!");
        }
       
        GameObject arrow = Instantiate(arrowPrefab, theFirePoint.position, theFirePoint.rotation);
        IBullet bullet = arrow.GetComponent<IBullet>();

        bullet.SetDamage(towerDamage(), towerMagicDmg());

        bullet.Fire(target);
    }


}
