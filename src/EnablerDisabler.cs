/*
 * Mirrors its own enabled state onto a list of GameObjects: enabling or disabling the component
 * activates or deactivates every listed object, skipping null entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnablerDisabler : MonoBehaviour {

    [SerializeField] private List<GameObject> _objects = new List<GameObject>();

    void OnEnable()
    {
        ChangeState(true);
    }

    void OnDisable()
    {
        ChangeState(false);
    }

    void ChangeState(bool state)
    {
        foreach (GameObject go in _objects)
        {
            if (go != null)
            {
                go.SetActive(state);
            }
        }
    }

    /// <summary>
    /// The context-menu commands switch the listed objects without changing the component's own
    /// enabled state.
    /// </summary>
    [ContextMenu("Enable")]
    public void Enable()
    {
        ChangeState(true);
    }

    [ContextMenu("Disable")]
    public void Disable ()
    {
        ChangeState(false);
    }

    public void Add(GameObject go)
    {
        _objects.Add(go);
    }

    public void Remove(GameObject go)
    {
        _objects.Remove(go);
    }
}
