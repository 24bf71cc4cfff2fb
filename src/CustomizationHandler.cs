using UnityEngine;

/// <summary>
/// The paint screen opened from the garage. Leaving it drops a previewed but unbought colour.
/// </summary>
public class CustomizationHandler : MonoBehaviour
{
    public static CustomizationHandler instance;

    public Customization customization;

    void Awake()
    {
        if (instance != null)
            return;
        instance = this;
    }

    public void ValidateSetup()
    {
        if (customization != null)
            customization.ResetColor();
    }
}
