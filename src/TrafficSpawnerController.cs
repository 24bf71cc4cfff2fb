/*
 * Every _updateTime seconds, collects colliders within _radius on _layerMask and enables the
 * TrafficSystemVehicleSpawner on each hit, except those nearer than _closeDistance, which are
 * disabled. Spawners from the previous scan are disabled first, so one that has left the sphere
 * stays off. Optional gizmos show the sphere and a line to each hit.
 */
using UnityEngine;

public class TrafficSpawnerController : MonoBehaviour
{
   #region Inspector
   [SerializeField]
   private bool _drawGizmos;
   
   [SerializeField]
   private float _updateTime = 3;
   
   [SerializeField]
   private float _radius  = 15;
   
   [SerializeField]
   private float _closeDistance  = 5;
   
   [SerializeField]
   private LayerMask _layerMask;
   
   [SerializeField]
   private QueryTriggerInteraction _triggerInteraction;
   #endregion

   private Collider[] _colliders;
   
   private float _counter;
   private bool _isScanning;
   
   private void Update()
   {
      // Scan runs to the end within this call and clears the flag before returning.
      if (_isScanning)
      {
         return;
      }

      _counter += Time.deltaTime;
      
      // With the default 3 seconds at 60 frames per second, a scan happens about every 181 frames,
      // and the counter restarts at 0.
      if (_counter > _updateTime)
      {
         _isScanning = true;
         _counter = 0;
         Scan();
      }
   }

   private void Scan()
   {
      // Has to run before the new query, because _colliders is replaced next and the old hits
      // would otherwise never be switched off.
      DisableColliders();
      
      _colliders = Physics.OverlapSphere(transform.position, _radius, _layerMask, _triggerInteraction);
      
      CheckDistance();

      _isScanning = false;
   }

   private void DisableColliders()
   {
      if (_colliders != null)
      {
         foreach (Collider collider in _colliders)
         {
            SetState(collider, false);
         }
      }
   }

   private void CheckDistance()
   {
      foreach (Collider collider in _colliders)
      {
         bool isClose = IsInCloseDistanceRange(collider.transform.position);
         SetState(collider, !isClose);
      }
   }

   private bool IsInCloseDistanceRange(Vector3 colliderPosition)
   {
      // Compares squared lengths so no square root is needed: with 5 the bound is 25, and a
      // collider 4 units away (16) counts as close and is disabled.
      return (colliderPosition -transform.position).sqrMagnitude < _closeDistance * _closeDistance;
   }
   
   private void SetState(Collider collider, bool state)
   {
      if (collider == null)
      {
         return;
      }
      
      // Only a spawner on the collider's own GameObject is switched; colliders without one are
      // ignored.
      TrafficSystemVehicleSpawner tsvs = collider.gameObject.GetComponent<TrafficSystemVehicleSpawner>();
      
      if (tsvs != null)
      {
         tsvs.enabled = state;
      }
   }
   
   private void OnDrawGizmos()
   {
      if (!_drawGizmos)
      {
         return;
      }
      Gizmos.color = Color.green;
      Gizmos.DrawWireSphere(transform.position, _radius);
      if (_colliders != null)
      {
         Gizmos.color = Color.blue;
         foreach (Collider collider in _colliders)
         {
            Gizmos.DrawLine(transform.position, collider.transform.position);
         }
      }
   }
}
