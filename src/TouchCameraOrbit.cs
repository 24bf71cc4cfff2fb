using UnityEngine;

public class TouchCameraOrbit : MonoBehaviour {
	public float horizontalSpeed = 1.0f;
	public float verticalSpeed = 1.0f;
	public int MaxSMoveSpeed = 4;
	private Vector3 delta = Vector3.zero;
	private Vector3 lastPos = Vector3.zero;
	private float h, v, screenHorizontalSpeed;
	private float lastHorizontal = -1;


	void OnEnable()
	{
		// Screens wider than 1200 pixels spin faster, narrower ones slower.
		float multiplier = 1200f / Screen.width;
		// Horizontal spin speed is kept between 0.25 and 1 whatever the screen width.
		screenHorizontalSpeed = Mathf.Clamp(horizontalSpeed / multiplier, 0.25f, 1f);
	}

	void Update() {
		//Constant Drag
		float minY = Screen.height / 5f;

		// h loses 10% per frame, so a swipe keeps spinning the camera and fades out after the
		// finger stops.
		float slowDown = 0.9f;

		h *= slowDown;
		
		transform.Rotate(0, h, 0, Space.World);

		//Touch Inputs
		if (Input.touchCount == 1) {
			//Get the touch
			Touch touch = Input.GetTouch (0);
			// Only touches between the bottom fifth and the top eleventh of the screen move the
			// camera, leaving room for the UI bars.
			bool inArea = touch.position.y >= minY && touch.position.y <= Screen.height - Screen.height / 11;
			
			if (inArea && touch.phase == TouchPhase.Moved) {
				//Get the change in TouchPosition from last frame to this frame
				delta = touch.deltaPosition;
				
				if (delta.y > MaxSMoveSpeed)
					delta.y = MaxSMoveSpeed;
				if (delta.y < -MaxSMoveSpeed)
					delta.y = -MaxSMoveSpeed;
				if (delta.x > MaxSMoveSpeed)
					delta.x = MaxSMoveSpeed;
				if (delta.x < -MaxSMoveSpeed)
					delta.x = -MaxSMoveSpeed;
				//Get the horizontal and vertical change and rotate the trasnform (the camera) around it's local axis
				h += screenHorizontalSpeed * (Time.deltaTime * 100 * Mathf.Sign(delta.x));
				v = (verticalSpeed) * delta.y;

				
				
				transform.Rotate(-v, 0, 0, Space.Self);
				lastHorizontal = Mathf.Sign(delta.y);
			}
			
		}
		


		// Pitch is held between 20 and 88 degrees so the camera never goes below the ground or
		// flips over the top.
		if (transform.eulerAngles.x < 20)
		{
			transform.eulerAngles = new Vector3(20, transform.rotation.eulerAngles.y, 0);
		}
		if (transform.eulerAngles.x > 88)
		{
			transform.eulerAngles = new Vector3(88, transform.rotation.eulerAngles.y, 0);
		}
	}
	

}
