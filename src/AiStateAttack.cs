using UnityEngine;

/// <summary>
/// Tower state: keeps the first enemy in range as its target and attacks it through the IAttack
/// in its children.
/// </summary>
public class AiStateAttack : AiState
{
    IAttack attack;
    Transform target;
    bool isBuilding;

    public override void Awake()
    {
        base.Awake();
        attack = GetComponentInChildren<IAttack>();
    }

    /// <summary>
    /// True holds the tower while it is being built; false lets it attack.
    /// </summary>
    public void setTowerState(bool isBuilding)
    {
        this.isBuilding = isBuilding;
    }

    public override void OnTrigger(Trigger trigger, Collider2D my, Collider2D other)
    {
        if ((trigger == Trigger.TriggerEnter || trigger == Trigger.TriggerStay) && target == null)
        {
            target = other.transform;
        }
        else if (trigger == Trigger.TriggerExit && other.transform == target)
        {
            target = null;
        }
    }

    private void FixedUpdate()
    {
        // A destroyed target equals null, so it is not attacked.
        if (!isBuilding && target != null)
        {
            attack.Attack(target);
        }
    }

    /// <summary>
    /// The quadrant toward the target, the trigger a rotating tower's animator plays. Named as
    /// EnemyAngle names them: bearings clockwise from straight up, so up-right is "0-90" and
    /// up-left "270-360".
    /// </summary>
    public string getEnemyAngle()
    {
        float angle = 90 - EnemyAngle.AngleInDeg(transform.position, target.position);
        if (angle < 0)
        {
            angle += 360;
        }

        if (angle < 90)
        {
            return "0-90";
        }
        if (angle < 180)
        {
            return "90-180";
        }
        if (angle < 270)
        {
            return "180-270";
        }
        return "270-360";
    }
}
