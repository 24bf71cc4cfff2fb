/*
 * Holds the traffic prefabs for a scene and spawns one copy of each at the origin, unrotated, when
 * the manager wakes. TrafficVehicle pairs a prefab with lists of active and deactivated instances.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.Spawning
{
    [System.Serializable]
    public class TrafficVehicle
    {
        public GameObject Vehicle;
        public List<GameObject> ActivePool = new List<GameObject>();
        public List<GameObject> DeactivedPool = new List<GameObject>();

        public GameObject Get()
        {
            return new GameObject();
        }

        public void Return(GameObject vehicle)
        {
            
        }
    }

	public class SpawnManager : MonoBehaviour
	{
		public GameObject[] Traffic;

	    private List<TrafficVehicle> _traffic = new List<TrafficVehicle>();

		void Awake()
		{
		    // Each prefab in Traffic yields exactly one instance, whatever its position in the
		    // array.
		    foreach (GameObject trafficVehicle in Traffic)
		    {
		        Instantiate(trafficVehicle, Vector3.zero, Quaternion.identity);
		    }
		}

	    void OnEnable()
	    {
	        
	    }

	    public GameObject GetTraffic()
	    {
	        return new GameObject();
	    }

	    public void ReturnTraffic(GameObject trafficVehicle)
	    {
	        
	    }
	}
}
