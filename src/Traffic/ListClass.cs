/*
 * Serializable holders for road building with the Curvy generator. CGO wraps a CreateGameObject
 * module. On construction it records, as points, the module's direct child transforms that carry a
 * MeshRenderer, inactive ones included. ListClass groups game objects, generators and CGO wrappers
 * under one RoadType.
 */
using FluffyUnderware.Curvy.Generator;
using FluffyUnderware.Curvy.Generator.Modules;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Traffic
{
    [Serializable]
    public class CGO
    {
        [SerializeField]
        private CreateGameObject _cgo;

        [SerializeField]
        private List<Transform> _points;

        public CGO(CreateGameObject cgo)
        {
            _cgo = cgo;
            GetPoints();
        }

        public CreateGameObject CreateGameObject
        {
            get
            {
                return _cgo;
            }
        }

        public Transform[] Points
        {
            get
            {
                // Returns a new array each time, so callers cannot change the stored list through
                // it.
                return _points.ToArray();
            }
        }

        private void GetPoints()
        {
            _points = new List<Transform>();
            var meshes = _cgo.GetComponentsInChildren<MeshRenderer>(true);
            foreach (var mesh in meshes)
            {
                // Renderers deeper down, or on the module's own object, are skipped; only direct
                // children count as points.
                if (mesh.transform.parent == _cgo.transform)
                {
                    _points.Add(mesh.transform);
                }
            }
        }
    }

    [Serializable]
    public class ListClass
    {
        public List<GameObject> List;
        public List<CurvyGenerator> Generators;
        public List<CGO> CGOS;
        public RoadType RoadType;
    }
}
