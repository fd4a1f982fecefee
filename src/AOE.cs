using UnityEngine;

/// <summary>
/// Splash radius of a projectile; Bullet damages every enemy within it.
/// </summary>
public class AOE : MonoBehaviour
{
    public float splash;

    public void setSplash(float splash)
    {
        this.splash = splash;
    }
}
