/*
 * Turns an arrow each physics step to face the point given to SetTargetPosition.
 */
using System;
using UnityEngine;

public class GPSArrow : MonoBehaviour
{
    [SerializeField]
    private float RotY;

    private bool _isEnabled;
    private Transform _target;
    private Vector3 _targetPosition;

    public void SetTarget(Transform target)
    {
        if (target == null)
        {
            throw new ArgumentNullException("target");
        }
        _target = target;
    }

    public void SetTargetPosition(Vector3 pos)
    {
        _targetPosition = pos;
    }

    void Awake()
    {
        _isEnabled = true;
    }

    void FixedUpdate()
    {
        if (!_isEnabled)
        {
            return;
        }

        // The look point takes the target's x and z but the fixed world height RotY, so the
        // target's own height never tilts the arrow.
        transform.LookAt(new Vector3(_targetPosition.x, RotY, _targetPosition.z));
    }
}
