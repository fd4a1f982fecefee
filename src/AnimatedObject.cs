using UnityEngine;

/// <summary>
/// Tells MoveTo what to do when its time runs out: a Bird removes its parent, a Walker stops.
/// </summary>
public class AnimatedObject : MonoBehaviour
{
    public enum AnimatedObj
    {
        Bird,
        Walker
    }

    public AnimatedObj myAnimatedObj;
}
