/*
 * A serializable pair of atlas name and sprite name that the setters fill, with public fields and
 * a parameterless constructor.
 */
using System;

namespace WelbeVel.Data.Images {

    [Serializable]
    public class SpriteLocation : ISpriteLocation {

        public string AtlasName;
        public string SpriteName;

        public SpriteLocation() {
        }

        public void SetAtlasName(string atlasName) {
            AtlasName = atlasName;
        }

        public void SetSpriteName(string spriteName) {
            SpriteName = spriteName;
        }
    }
}
