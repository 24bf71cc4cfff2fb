using UnityEngine;
using UnityEngine.UI;

public class DashboardManager : MonoBehaviour
{
	public Image LightIcon;
    public Image IndicatorLeft;
    public Image IndicatorRight;

    /// <summary>
    /// Shows or hides the whole icon object rather than changing its colour.
    /// </summary>
    public void SetLightIcon(bool state)
    {
        LightIcon.gameObject.SetActive(state);
    }

    public void SetLightIndicatorLeft(bool state)
    {
        IndicatorLeft.gameObject.SetActive(state);
    }
}
