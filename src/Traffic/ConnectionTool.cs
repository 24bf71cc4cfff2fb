/*
 * Component with one serialized road field, one unsaved road field, and two context-menu commands,
 * Select Roads and Connect, whose bodies are empty.
 */
using UnityEngine;

namespace Traffic
{
    public class ConnectionTool : MonoBehaviour
    {
        [Header("Made public for debugging")]
        [SerializeField]
        private Road _road1;

        /// <summary>
        /// Has no SerializeField attribute, so Unity neither shows it in the inspector nor saves
        /// it.
        /// </summary>
        private Road _road2;

        [ContextMenu("Select Roads")]
        public void SelectRoads()
        {

        }

        [ContextMenu("Connect")]
        public void Connect()
        {

        }

    }
}
