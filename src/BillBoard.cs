/*
 * Keeps this object upright and turned to the main camera's yaw, doing the work only while a
 * camera can see the renderer and the game has started.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour {

    private bool rotate;

	void FixedUpdate () {
	    if(rotate)
	    {
            if (!GameData.instance.GameStarted)
                return;

            transform.eulerAngles=new Vector3(0,GameManager.instance.mainCamera.transform.eulerAngles.y,0);
	    }
	}

    void OnBecameVisible()
    {
        rotate = true;
    }

    void OnBecameInvisible()
    {
        rotate = false;
    }

}
