/*
 * Factory whose GetAtlasInfo always returns null, so callers get no default atlas.
 */
using WelbeVel.Data.Common;
using UnityEngine;

namespace WelbeVel.Data.Images {
    public class AtlasInfoFactory : IAtlasInfoFactory {

        public AtlasInfoFactory() {
        }

        public IAtlasInfo GetAtlasInfo() {
            return null;
        }
    }

}
