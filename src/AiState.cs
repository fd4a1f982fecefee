using UnityEngine;

/// <summary>
/// A state run by AiBehavior; only the current state is enabled.
/// </summary>
public abstract class AiState : MonoBehaviour
{
    public enum Trigger
    {
        TriggerEnter,
        TriggerStay,
        TriggerExit
    }

    [HideInInspector]
    public Animator anim;
    [HideInInspector]
    public AiBehavior aiBehavior;

    public virtual void Awake()
    {
        // May be null when the unit has no Animator.
        anim = GetComponentInParent<Animator>();
        aiBehavior = GetComponentInParent<AiBehavior>();
    }

    public virtual void OnStateEnter(AiState previousState, AiState newState)
    {
    }

    public virtual void OnStateExit(AiState previousState, AiState newState)
    {
    }

    public virtual void OnTrigger(Trigger trigger, Collider2D my, Collider2D other)
    {
    }
}
