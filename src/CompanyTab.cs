/*
 * Wraps a Toggle so that each value change is raised again as OnStateChanged with this tab's ID,
 * so a listener learns which tab switched and to what state. It can also show an assigned menu
 * object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CompanyTab : MonoBehaviour
{

    public int               ID;

    public Toggle Toggle;

    public Image BasicSprite;

    public Image             ActiveSprite;

    public GameObject menuToShow;


    public event Action<int, bool> OnStateChanged;

    public void SetID(int id)
    {
        ID = id;
    }

    void Awake()
    {
        // Awake replaces any inspector-assigned Toggle with the one on this object, and only adds
        // the listener when one exists.
        Toggle = gameObject.GetComponent<Toggle>();
        if (Toggle != null)
        {
            Toggle.onValueChanged.AddListener(OnToggleChanged);
        }
    }

    public void ShowPopUp()
    {
        menuToShow.gameObject.SetActive(true);
    }

    void OnDestroy()
    {
        if (Toggle != null)
        {
            Toggle.onValueChanged.RemoveListener(OnToggleChanged);
        }
    }

    void OnToggleChanged(bool state)
    {
        StateChanged(state);
    }

    void StateChanged(bool state)
    {
        // Copying the delegate first means a listener that unsubscribes during the call cannot
        // null it between the check and the call.
        Action<int, bool> handler = OnStateChanged;
        if (handler != null)
        {
            handler(ID, state);
        }
    }

}
