/*
 * Component holding an inspector prefab slot beside a private spawner reference.
 */
using UnityEngine;

namespace TrafficTest
{
    public class SpawnerHelper : MonoBehaviour
    {
        [SerializeField]
        private GameObject _prefab;

        private TrafficSystemVehicleSpawner _spawner;


    }
}
