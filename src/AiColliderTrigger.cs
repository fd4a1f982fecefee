/*
 * Forwards 2D trigger enter, stay and exit events from this object's collider to the AiBehavior on
 * it or a parent. Each call passes the event kind, this collider and the other collider, but only
 * when the other collider's tag passes the allow list.
 */
using UnityEngine;
using System.Collections.Generic;

public class AiColliderTrigger : MonoBehaviour
{
    public List<string> tags = new List<string>();

    private Collider2D col;
    private AiBehavior aiBehavior;

    private void Awake()
    {
        col = GetComponent<Collider2D>();
        aiBehavior = GetComponentInParent<AiBehavior>();
        // The collider is switched off here and back on in Start, so triggers are only reported
        // once Start has run.
        col.enabled = false;
    }

    private void Start()
    {
        col.enabled = true;
    }

    private bool IsTagAllowed(string tag)
    {
        bool allow = false;
        // An empty tags list allows every tag; otherwise the tag must exactly match one entry.
        if (tags.Count > 0) {
            foreach(string allowedTag in tags) {
                if(allowedTag == tag) {
                    allow = true;
                    break;
                }
            }
        } else {
            allow = true;
        }
        return allow;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(IsTagAllowed(other.tag)) {
            aiBehavior.OnTrigger(AiState.Trigger.TriggerEnter, col, other);
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (IsTagAllowed(other.tag)) {
            aiBehavior.OnTrigger(AiState.Trigger.TriggerStay, col, other);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (IsTagAllowed(other.tag)) {
            aiBehavior.OnTrigger(AiState.Trigger.TriggerExit, col, other);
        }
    }
}
