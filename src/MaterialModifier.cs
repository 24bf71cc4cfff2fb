using UnityEngine;

/// <summary>
/// Paints a truck: swaps the body material on its renderers. On Start the truck shows its saved
/// metal paint (Stats.MetalMaterial, an index into Database.CarMetalMaterials).
/// </summary>
public class MaterialModifier : MonoBehaviour
{
    public Renderer[] BodyRenderers;

    void Start()
    {
        Stats stats = GetComponent<Stats>();
        if (stats != null && Database.instance != null && stats.MetalMaterial >= 0 && stats.MetalMaterial < Database.instance.CarMetalMaterials.Count)
            SetMaterial(Database.instance.CarMetalMaterials[stats.MetalMaterial]);
    }

    public void SetMaterial(Material m)
    {
        foreach (Renderer r in BodyRenderers)
            r.material = m;
    }
}
