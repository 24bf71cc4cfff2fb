/*
 * On Start, moves every child to the scene root and then destroys its own object, so the children
 * survive while this wrapper disappears. The children are copied into a list first, because
 * unparenting changes childCount and GetChild indices partway through the loop.
 */
using System.Collections.Generic;
using UnityEngine;

public class DoubleTrailerHandler : MonoBehaviour
{
    private void Start()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            children.Add(transform.GetChild(i));
        }
        for (int i = 0; i < children.Count; i++)
        {
            children[i].parent = null;
        }
        Destroy(gameObject);
    }
    private void Update()
    {
    }
}
