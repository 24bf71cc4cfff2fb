/*
 * An editor context-menu tool that rebuilds road groups from CreateGameObject outputs beneath this
 * object. It keeps only outputs that have children. For each one it makes a new group under a
 * "Traffic" parent and places a copy of _prefab at the pose of every direct child with a
 * MeshRenderer. It then adds a Road to that group and records the group in _list. The source
 * objects are left where they are.
 */
using FluffyUnderware.Curvy.Generator.Modules;
using System.Collections.Generic;
using UnityEngine;

namespace TrafficTest
{
    public class TrafficHelper : MonoBehaviour
    {
        [SerializeField]
        private GameObject _prefab;
        [SerializeField]
        private Transform _parent;

        /// <summary>
        /// Holds only the groups from the latest run. Groups from earlier runs stay in the scene
        /// under _parent.
        /// </summary>
        [SerializeField]
        private List<GameObject> _list;

        [ContextMenu("Instantiation")]
        public void Instantiation()
        {
            if (_prefab == null)
            {
                return;
            }

            if (_list != null)
            {
                _list.Clear();
            }

            // A fresh list is assigned even after Clear, so it always starts empty.
            _list = new List<GameObject>();

            CreateTrafficParent();
            FindAndMoveObjects();
        }

        private void CreateTrafficParent()
        {
            // An assigned parent, or one from an earlier run, is reused rather than recreated.
            if (_parent != null)
            {
                return;
            }

            _parent = new GameObject("Traffic").transform;
            _parent.SetParent(transform);
        }

        private List<GameObject> FindCreateObjects()
        {
            var comps = GetComponentsInChildren<CreateGameObject>(true);

            List<GameObject> list = new List<GameObject>();

            foreach (var it in comps)
            {
                // The result includes the object's own Transform, so a length above 1 means it has
                // at least one descendant, active or not.
                var isValid = it.GetComponentsInChildren<Transform>(true).Length > 1;

                if (isValid)
                {
                    list.Add(it.gameObject);
                }
            }

            return list;
        }

        private void FindAndMoveObjects()
        {
            var list = FindCreateObjects();
            CreateObjectParents(list);
        }

        private void CreateObjectParents(List<GameObject> list)
        {
            if (list == null || list.Count == 0)
            {
                return;
            }

            foreach (var it in list)
            {
                CreateParentAndMoveObjects(it);
            }
        }

        private void CreateParentAndMoveObjects(GameObject go)
        {
            GameObject par = new GameObject();
            par.transform.SetParent(_parent);

            var roadPieces = go.GetComponentsInChildren<MeshRenderer>(true);

            foreach (var road in roadPieces)
            {
                // Only renderers on direct children count; deeper renderers are skipped.
                if (road.transform.parent == go.transform)
                {
                    var prefab = CreateAndPositionPrefab(road.transform);
                    prefab.transform.SetParent(par.transform);
                }
            }

            // Road is added after the copies are parented, so its child lookups find them once its
            // setup runs.
            par.AddComponent<Road>();
            _list.Add(par);
        }

        GameObject CreateAndPositionPrefab(Transform t)
        {
            return Instantiate(_prefab, t.position, t.rotation);
        }
    }
}
