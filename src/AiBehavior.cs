/*
 * Switches a unit between its AiState scripts. Awake disables all of them and Start enters
 * defaultState. ChangeState calls the old state's OnStateExit before disabling it, then enables
 * the new state before calling its OnStateEnter, and trigger events reach only the current state.
 */
using UnityEngine;

/// <summary>
/// Runs one AiState at a time: every AiState on this object stays disabled but the current one.
/// </summary>
public class AiBehavior : MonoBehaviour
{
    public AiState defaultState;

    private AiState currentState;

    private void Awake()
    {
        foreach (AiState state in GetComponents<AiState>())
        {
            state.enabled = false;
        }
    }

    private void Start()
    {
        ChangeState(defaultState);
    }

    public void ChangeState(AiState newState)
    {
        AiState oldState = currentState;
        if (oldState != null)
        {
            oldState.OnStateExit(oldState, newState);
            oldState.enabled = false;
        }
        currentState = newState;
        // A null newState leaves no state running, and OnTrigger then drops every event.
        if (newState != null)
        {
            newState.enabled = true;
            newState.OnStateEnter(oldState, newState);
        }
    }

    public void OnTrigger(AiState.Trigger trigger, Collider2D my, Collider2D other)
    {
        if (currentState != null)
        {
            currentState.OnTrigger(trigger, my, other);
        }
    }
}
