// Stand-ins for small imported packages: DebugExtension (gizmo drawing, no-op), DigitalRuby.SimpleLUT, Alteracia.GDXToolbox.Stage3D.
using UnityEngine;

public static class DebugExtension
{
    public static void DrawArrow(Vector3 position, Vector3 direction, Color color = default) { }
    public static void DebugLocalCube(Matrix4x4 space, Vector3 size, Color color) { }
}

namespace DigitalRuby.SimpleLUT
{
    public class SimpleLUT : MonoBehaviour { }
}

namespace Alteracia.GDXToolbox.Stage3D
{
    public static class Stage3DPackage { }
}
