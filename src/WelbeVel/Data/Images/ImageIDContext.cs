/*
 * Maps string keys to ISpriteLocation values and returns a factory-made default for unknown or
 * null entries. Only Add(key, object) and Delete(key) are overridden, so the other Add and Delete
 * forms inherited from Context validate and store nothing.
 */
using WelbeVel.Data.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.Data.Images {

    public class ImageIDContext : Context {
        private readonly Dictionary<string, ISpriteLocation> ids;
        private readonly IImageIDFactory factory;
        /// <summary>
        /// This constructor does not check factory; a null factory fails only when Get falls back
        /// to it.
        /// </summary>
        public ImageIDContext(IImageIDFactory factory) {

            ids = new Dictionary<string, ISpriteLocation>();
            this.factory = factory;
        }

        public ImageIDContext(IImageIDFactory factory, Dictionary<string, ISpriteLocation> ids) {
            if (ids == null) {
                throw new ArgumentNullException("ids");
            }

            // The dictionary is kept by reference, not copied.
            this.ids = ids;
            this.factory = factory;
        }

        public override void Add(string key, object objectToAdd) {
            base.Add(key, objectToAdd);

            if (ids == null) {
                throw new NullReferenceException("ids");
            }

            // An existing key is left as it is, so the first value added for a key wins and later
            // ones are dropped silently.
            if (!ids.ContainsKey(key)) {
                ISpriteLocation spriteLocation = objectToAdd as ISpriteLocation;

                // An object that is not an ISpriteLocation is stored as null, so a later Get for
                // that key returns the factory default.
                ids.Add(key, spriteLocation);
            }
        }

        public override void Delete(string key) {
            base.Delete(key);

            if (ids == null) {
                throw new NullReferenceException("ids");
            }

            // Deleting a missing key does nothing.
            if (ids.ContainsKey(key)) {
                ids.Remove(key);
            }
        }

        public override void DeleteAll() {

            if (ids == null) {
                throw new NullReferenceException("ids");
            }

            ids.Clear();
        }

        public override object Get(string name) {

            if (ids == null) {
                throw new NullReferenceException("ids");
            }

            ISpriteLocation spriteLocation = null;
            // A missing key leaves spriteLocation null, the same as a stored null value.
            ids.TryGetValue(name, out spriteLocation);

            if (spriteLocation == null) {
                Debug.LogWarning("The SpriteLocation is null, so I return a empty one.");

                spriteLocation = factory.GetSpriteLocation();
            }

            return spriteLocation;
        }

        public override object[] GetAll() {

            if (ids == null) {
                throw new NullReferenceException("ids");
            }

            List<ISpriteLocation> spriteLocations = new List<ISpriteLocation>();

            foreach (KeyValuePair<string, ISpriteLocation> kvp in ids) {
                spriteLocations.Add(kvp.Value);
            }

            return spriteLocations.ToArray();
        }
    }

}
