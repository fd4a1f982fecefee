using UnityEngine;

/// <summary>
/// On the main camera: keeps its position between minPosition and maxPosition.
/// </summary>
public class BorderControl : MonoBehaviour
{
    public Vector2 minPosition;
    public Vector2 maxPosition;

    void LateUpdate()
    {
        Vector3 position = transform.position;
        transform.position = new Vector3(
            Mathf.Clamp(position.x, minPosition.x, maxPosition.x),
            Mathf.Clamp(position.y, minPosition.y, maxPosition.y),
            position.z);
    }
}
