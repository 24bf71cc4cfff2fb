/*
 * Calls Activate on the assigned Ignition when a pointer is released over this object, and does
 * nothing when none is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class IgnitionClick : MonoBehaviour, IPointerUpHandler
{
    public Ignition ignition;

    public void OnPointerUp(PointerEventData eventdata)
    {
        Debug.Log("Doing my job");
        if (ignition != null)
            ignition.Activate();
    }
}
