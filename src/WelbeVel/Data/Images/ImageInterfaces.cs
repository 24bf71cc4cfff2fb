using WelbeVel.Data.Common;

namespace WelbeVel.Data.Images {

    /// <summary>
    /// A sprite atlas known by name.
    /// </summary>
    public interface IAtlasInfo {
        string AtlasName { get; }
    }

    public interface IAtlasInfoFactory {
        IAtlasInfo GetAtlasInfo();
    }

    public interface IAtlasInfoRepository : IRepository<IAtlasInfo, string> {
        void SetContext(IContext context);
    }

    /// <summary>
    /// Where an image lives: its atlas and its sprite name in it.
    /// </summary>
    public interface ISpriteLocation {
        void SetAtlasName(string atlasName);
        void SetSpriteName(string spriteName);
    }

    public interface IImageIDFactory {
        ISpriteLocation GetSpriteLocation();
    }
}
