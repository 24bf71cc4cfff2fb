/*
 * A prop that stands kinematic until a trigger contact from anything other than its own
 * DestrObject knocks it over. Knocking it over hands it to physics and switches its light off, and
 * re-enabling the object restores the upright state.
 */
using UnityEngine;

public class Destructible : MonoBehaviour {

    public Transform DestrObject;
    public Rigidbody rigidBody;
    public GameObject myLight;
    private bool isDestroyed;

    void OnEnable()
    {
        ResetDestructibles();
    }

    public void ResetDestructibles()
    {
        rigidBody.isKinematic = true;
        rigidBody.useGravity = false;
        isDestroyed = false;
        // Resetting puts DestrObject back at this object's position with -90 on X, undoing
        // wherever physics left it.
        DestrObject.transform.position = transform.position;
        DestrObject.transform.localEulerAngles = new Vector3(-90, 0, 0);
    }

    public void SetLight(bool state)
    {
        // While knocked over, the light cannot be switched back on.
        if (isDestroyed && state == true)
            return;

        if (myLight != null)
        {
            myLight.SetActive(state);
        }
    }

    public void Destroy()
    {
        rigidBody.isKinematic = false;
        rigidBody.useGravity = true;
        SetLight(false);
        isDestroyed = true;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.transform==DestrObject)
        {return;}

        Destroy();
    }
}
