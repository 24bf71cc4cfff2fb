using UnityEngine;

public class ColorModifier : MonoBehaviour
{
    public Renderer[] Objects;
    public string ColorProperty = "_Color";
    public string AmbientProperty = "_AmbientColor";
    
	/// <summary>
	/// c indexes Database.CarMetalMaterials, as a truck's paint does, and its colour is applied.
	/// </summary>
	public void SetColor(int c)
	{
		SetColor(Database.instance.CarMetalMaterials[c].color);
	}
    
    /// <summary>
    /// Each renderer gets its own material instance, tinted with c. The ambient colour is half of c
    /// at full alpha, so (1, 0.6, 0.2) gives (0.5, 0.3, 0.1, 1).
    /// </summary>
    public void SetColor(Color c)
    {
        for (int i = 0; i < Objects.Length; i++)
        {
            Objects[i].material.SetColor(ColorProperty, c);
            Color ambient = c;
            ambient /= 2;
            ambient.a = 1;
            Objects[i].material.SetColor(AmbientProperty, ambient);
        }
    }
}
