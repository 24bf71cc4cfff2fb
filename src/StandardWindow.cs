using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The basic window class.
/// Holds a "window open" bool and open/close methods that toggle the game object and raise events.
/// </summary>
public class StandardWindow : MonoBehaviour {

    public bool windowOpend = false;  // Is the window opened?
    public bool Unlocked = false;
    public UnityEvent onOpen, onClose;

    public virtual void Start()
    {
        // Takes its starting state from whether the object begins active in the scene.
        windowOpend = gameObject.activeSelf;
    }

    bool CheckUnlock()
    {
        return false;
    }

    /// <summary>
    /// Opening an already open window does nothing, so onOpen fires once per real state change.
    /// </summary>
    public virtual void Open()
    {
        if (windowOpend)
            return;

        gameObject.SetActive(true);

        windowOpend = true;
        onOpen.Invoke();
    }

    public virtual void Close()
    {
        if (!windowOpend)
            return;
        gameObject.SetActive(false);

        windowOpend = false;
        onClose.Invoke();
    }

}
