using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Two-finger pinch zoom for an orthographic camera, keeping a UI rect sized to the camera view.
/// </summary>
public class PinchZoom : MonoBehaviour
{
    public Camera myCamera;
    public RectTransform holdLocation;
    private float curZoom;

    public float minZoom;
    public float maxZoom;
    public float zoomSpeed;
   
    void Start()
    {
        // The camera starts fully zoomed out.
        curZoom = maxZoom;

        myCamera.orthographicSize = curZoom;
        SetUISize();
    }

    void Update()
    {
        // If there are two touches on the device...
        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
            if (deltaMagnitudeDiff != 0)
            {
                // Fingers moving apart make deltaMagnitudeDiff negative, which lowers
                // orthographicSize and zooms in. The result is clamped to minZoom..maxZoom.
                curZoom = Mathf.Clamp(curZoom += (deltaMagnitudeDiff * zoomSpeed * Time.deltaTime), minZoom, maxZoom);
                myCamera.orthographicSize = curZoom;
                SetUISize();
            }
        }

    }

    void SetUISize()
    {
        // orthographicSize is half the view height, so the full size is 2x tall and 2x * aspect
        // wide.
        float y = myCamera.orthographicSize * 2;
        float x = y * myCamera.aspect;
        holdLocation.sizeDelta = new Vector2(x, y);
    }

}
