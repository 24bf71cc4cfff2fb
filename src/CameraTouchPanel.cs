/*
 * Turns drags on a UI panel into yaw rotation of the target objects with decaying momentum. OnDrag
 * adds scaled pointer movement to force, and Update multiplies force by Drag each frame and
 * rotates every target around its Y axis by force.x degrees.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class CameraTouchPanel : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    Vector2 origin;
    Vector2 force = new Vector2();
    public float Drag = 0.98f;
    public float Multiplier = 1;
    bool isDragging = false;

    public GameObject[] Targets;

    public UnityEvent OnTouch;
    public UnityEvent OnRelease;

    public void OnDrag(PointerEventData eventData)
    {
        force+= (eventData.delta*Time.deltaTime*Multiplier); 
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        origin = eventData.position;
        isDragging = true;

        if (OnTouch != null)
            OnTouch.Invoke();

    }
    public void OnPointerUp(PointerEventData eventData)
    {        
        isDragging = false;

        if (OnRelease != null)
            OnRelease.Invoke();
    }

    void Update()
    {
        // Decay is per frame; with Drag 0.98, force halves after about 34 frames.
        force *= Drag;
        foreach (GameObject go in Targets)
        {
            go.transform.Rotate(0, force.x, 0);          
        }

    }
}
