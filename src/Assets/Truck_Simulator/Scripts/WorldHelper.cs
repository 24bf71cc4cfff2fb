/*
 * Each time this component is enabled, it activates every object listed in Objects, so those
 * objects come on together with this one.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Truck_Simulator.Scripts
{
    public class WorldHelper : MonoBehaviour
    {

        [Header("Object to enable")]
        public GameObject[] Objects;
        
        void OnEnable()
        {
            EnableObjects();
        }

        void EnableObjects()
        {
        foreach (GameObject ob in Objects)
            ob.SetActive(true);
    }

        void AddObjects()
        {
        
        }
    }
    }
