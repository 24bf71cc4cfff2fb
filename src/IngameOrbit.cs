/*
 * Turns a drag on this UI element into yaw on the target camera, scaled by power, but only while
 * the camera allows orbiting. When the drag ends, it waits timeTillReset seconds and then eases
 * the yaw toward 0 each frame. The easing stops if a new drag starts or orbiting is turned off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using TruckControls;

public class IngameOrbit : MonoBehaviour, IDragHandler, IEndDragHandler {
    
    public CarCameras target;

    public float power;
    public float timeTillReset;

    private bool dragging = false;
    
	public void OnDrag (PointerEventData data)
	{
        dragging = true;
        if (target.MayOrbit)
        {
            target.yawAngle += data.delta.x * power;

            // Keeps the yaw within 0 to 360: 350 plus a 20-degree drag gives 370, which becomes
            // 10.
            if (target.yawAngle >= 360)
            {
                target.yawAngle -= 360;
            }

            if (target.yawAngle <= 0)
            {
                target.yawAngle += 360;
            }
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (!target.MayOrbit) return;
        Debug.Log("END DRAG WAS CALLED");
        dragging = false;
        this.StartCoroutine("toZero");
    }

  
    IEnumerator toZero()
    {
        yield return new WaitForSeconds(timeTillReset);

        while (target.yawAngle != 0 && dragging == false && target.MayOrbit == true)
        {
            Debug.Log("turning to zero");
            // The lerp factor is the frame time, so the yaw eases back over a few seconds.
            target.yawAngle = Mathf.Lerp(target.yawAngle, 0, Time.deltaTime);

            yield return null;
        }
    }
	

	
}
