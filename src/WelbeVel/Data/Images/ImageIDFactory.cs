/*
 * Builds a new SpriteLocation on every call with fixed default atlas and sprite names;
 * ImageIDContext.Get uses it when a key has no usable value.
 */
using WelbeVel.Data.Common;
using UnityEngine;

namespace WelbeVel.Data.Images {
    public class ImageIDFactory : IImageIDFactory {

        public ImageIDFactory() {
        }

        public ISpriteLocation GetSpriteLocation() {
            ISpriteLocation imageLocation = new SpriteLocation();
            imageLocation.SetAtlasName("DEFAULT_ATLAS_NAME");
            imageLocation.SetSpriteName("DEFAULT_SPRITE_NAME");

            return imageLocation;
        }
    }

}
