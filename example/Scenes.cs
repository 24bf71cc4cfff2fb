// The scenes the game loads by name, built in code as the editor's scene files would make them.
using UnityEngine;

namespace Example
{
  public static class Scenes
  {
    public static void Register()
    {
      EngineHost.RegisterScene("Menu", () => { });
      EngineHost.RegisterScene("GameScene", () => { });
    }
  }
}
