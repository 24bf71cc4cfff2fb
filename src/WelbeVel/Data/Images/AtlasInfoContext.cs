/*
 * Stores IAtlasInfo objects in a list and looks them up by AtlasName, falling back to the factory
 * when no name matches.
 */
using WelbeVel.Data.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelbeVel.Data.Images {

    public class AtlasInfoContext : Context {

        private readonly List<IAtlasInfo> atlasList;
        private readonly IAtlasInfoFactory factory;

        public AtlasInfoContext(IAtlasInfoFactory factory) {
            if (factory == null) {
                throw new ArgumentNullException("factory");
            }

            atlasList = new List<IAtlasInfo>();
            this.factory = factory;
        }

        /// <summary>
        /// The given list is kept, not copied, so changes made through this context show in the
        /// caller's list and the other way round.
        /// </summary>
        public AtlasInfoContext(IAtlasInfoFactory factory, List<IAtlasInfo> atlasses) {
            if (atlasses == null) {
                throw new ArgumentNullException("atlasses");
            }
            if (factory == null) {
                throw new ArgumentNullException("factory");
            }

            atlasList = atlasses;
            this.factory = factory;
        }

        public override void Add(object objectToAdd) {
            base.Add(objectToAdd);

            if (atlasList == null) {
                throw new NullReferenceException("atlasses");
            }

            IAtlasInfo atlasInfo = objectToAdd as IAtlasInfo;

            // A non-null object that is not an IAtlasInfo ends up here and is reported as
            // NullReferenceException.
            if (atlasInfo == null) {
                throw new NullReferenceException("spritepackeratlas");
            }

            atlasList.Add(atlasInfo);
        }

        public override void Delete(object objectToDelete) {
            base.Delete(objectToDelete);

            if (atlasList == null) {
                throw new NullReferenceException("atlasses");
            }

            IAtlasInfo atlasInfo = objectToDelete as IAtlasInfo;

            if (atlasInfo == null) {
                throw new NullReferenceException("spritepackeratlas");
            }

            // Removes the first equal entry; an entry not in the list is ignored.
            atlasList.Remove(atlasInfo);
        }

        public override void DeleteAll() {

            if (atlasList == null) {
                throw new NullReferenceException("atlasses");
            }

            atlasList.Clear();
        }

        public override object Get(string name) {
            if (atlasList == null) {
                throw new NullReferenceException("atlasses");
            }

            IAtlasInfo atlasInfo = null;

            // The loop does not stop at a match, so with duplicate names the last one added wins.
            foreach (IAtlasInfo ai in atlasList) {
                if (ai.AtlasName.Equals(name)) {
                    atlasInfo = ai;
                }
            }

            if (atlasInfo == null) {
                Debug.LogWarning("The AtlasInfo is null, so I return a empty one.");

                // With AtlasInfoFactory this fallback is null, so Get can still return null after
                // the warning.
                atlasInfo = factory.GetAtlasInfo();
            }

            return atlasInfo;
        }

        public override object[] GetAll() {
            if (atlasList == null) {
                throw new NullReferenceException("atlasses");
            }

            // Returns a new IAtlasInfo[] copy, and its element type lets
            // AtlasInfoRepository.GetAll cast it back.
            return atlasList.ToArray();
        }
    }

}
