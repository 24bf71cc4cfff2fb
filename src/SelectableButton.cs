/*
 * Resizes a UI element with an orthographic camera's zoom. Update rescales it whenever
 * orthographicSize differs from the size last applied.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectableButton : UIBehaviour
{
    public Camera myCamera;
    public Vector2 scalingFactor;
    private Vector2 normSize;
    private RectTransform myRect;
	private float lastCameraSize;

	void Start()
    {
        myRect = GetComponent<RectTransform>();
        // The starting size is captured before the first rescale, and every later size is derived
        // from it.
        normSize = new Vector2(myRect.sizeDelta.x, myRect.sizeDelta.y);
        ScaleOnCamera();
    }

    public void ScaleOnCamera()
    {
        lastCameraSize = myCamera.orthographicSize;

            Debug.Log((myCamera.aspect));

            float y = myCamera.orthographicSize * 2;
            float x = myCamera.orthographicSize * 2;

            // Both axes use the view height, orthographicSize * 2. At orthographicSize 100 the
            // factor is 200 * 0.005 = 1, giving normSize times scalingFactor.
            y = normSize.y * ((y * 0.005f) * scalingFactor.y);
            x = normSize.x * ((x * 0.005f) * scalingFactor.x);

            myRect.sizeDelta = new Vector2(x, y);
    }

    public virtual void Update()
    {
        if (myCamera.orthographicSize != lastCameraSize)
        {
			ScaleOnCamera();
        }
    }
}
