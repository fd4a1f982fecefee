/*
 * A state that drives the NavAgent on this object to the destination transform. When the agent
 * reaches it, the agent faces along the destination's right axis and control passes to
 * passiveAiState.
 */
using UnityEngine;

public class AiStateMove : AiState
{
	[Space(10)]
	public Transform destination;
	public AiState passiveAiState;

	NavAgent navAgent;

	public override void Awake ()
	{
		base.Awake();
		navAgent = GetComponent<NavAgent>();
	}

	public override void OnStateEnter (AiState previousState, AiState newState)
	{
		navAgent.destination = destination.position;
		navAgent.move = true;
        navAgent.turn = true;
        if (anim != null)
            anim.SetTrigger("move");
    }

	public override void OnStateExit (AiState previousState, AiState newState)
	{
		navAgent.move = false;
        navAgent.turn = false;
    }

	private void FixedUpdate (){
        // Compares only x and y, so a difference in z does not block the switch.
        if ((Vector2)transform.position == (Vector2)destination.position)
        {
            navAgent.LookAt(destination.right);
            aiBehavior.ChangeState(passiveAiState);
        }
	}
}
