/// <summary>
/// Which volume a setting controls. Global, so it shadows UnityEngine.AudioType in this project.
/// </summary>
public enum AudioType
{
    Music,
    Sound
}
