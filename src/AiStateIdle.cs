/*
 * On entering the idle state, sets the animator's "idle" trigger if an animator is present.
 */
using UnityEngine;

public class AiStateIdle : AiState
{
	public override void OnStateEnter (AiState previousState, AiState newState)
	{
        if(anim != null)
            anim.SetTrigger("idle");
	}
}
