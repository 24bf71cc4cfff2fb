using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rotates a dial graphic toward the angle for the current speed or RPM, easing at a rate of five
/// times the frame time.
/// </summary>
public class Needle : MonoBehaviour {
    
    public  enum NeedleType{
        Speed,
        RPM
    }

    public RectTransform targetGraphic;
    public NeedleType myNeedleType;
    
    [Header("Minimum and Maximum rotation angle")]
    public float minRotation = 0f;
    public float maxRotation;
    private float rotationDif = 0f;
    [Header("Minimum and Maximum of the value it's looking at")]
    public float minValue = 0; 
    public float maxValue;
    private float valueDif = 0f;
    

    // Use this for initialization
	void Start () {
        // The value range and angle range are fixed here, so changing the limits at runtime has no
        // effect.
        valueDif = maxValue - minValue;
        rotationDif = maxRotation - minRotation;
	    this.targetGraphic.localEulerAngles = new Vector3(0,0, minRotation);
	}
	
	void FixedUpdate () {

	    var updateValue = 0f;
        switch (myNeedleType)
        {
            case NeedleType.RPM:
                updateValue = GameData.instance.GetRPM();
                break;

            case NeedleType.Speed:
                updateValue = GameData.instance.GetSpeed();
                break;

        }
        UpdateNeedle(updateValue);
	}

    private void UpdateNeedle(float value)
    {
        // Same as rotationDif × (value - minValue) / valueDif: with range 0–200 and 270 degrees, 50
        // gives 67.5. With a positive range, a value of minValue makes the inner division infinite
        // and returns minRotation.
        float newRotation = minRotation + rotationDif / (valueDif / (value - minValue));
        // LerpAngle takes the short way round, so the needle never spins through 360 when the
        // angle wraps.
        var newAngle = Mathf.LerpAngle(this.targetGraphic.localEulerAngles.z, newRotation, Time.deltaTime * 5);
            this.targetGraphic.localEulerAngles = new Vector3(0, 0, newAngle);
    }
}
