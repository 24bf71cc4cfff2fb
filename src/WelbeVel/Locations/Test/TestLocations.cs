/*
 * Builds the assigned route as soon as the scene starts by passing CollectionData to the linked
 * LocationCollection, which throws on null or empty data.
 */
using WelbeVel.Locations.Api;
using WelbeVel.Locations.Impl;
using UnityEngine;

namespace WelbeVel.Locations.Test
{
    public class TestLocations : MonoBehaviour
    {
        public LocationCollectionData CollectionData;
        public LocationCollection Collection;

        private void Start()
        {
            this.Collection.Instantiation(this.CollectionData);
        }
    }
}
