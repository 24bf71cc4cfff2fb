using UnityEngine;

namespace Traffic
{
   /// <summary>
   /// Local positions of the road-section prefabs (10 units long) that make up the junctions. A
   /// cross has two full strips through its centre; a T has the through strip and a stem to -z.
   /// </summary>
   public static class SectionHelper
   {
      private const float SectionLength = 10f;

      public static Vector3[] GetCrossSectionFirstLane()
      {
         return Strip(Vector3.right, -2, 2);
      }

      public static Vector3[] GetCrossSectionSecondLane()
      {
         return Strip(Vector3.forward, -2, 2);
      }

      public static Vector3[] GetTSectionFirstLane()
      {
         return Strip(Vector3.right, -2, 2);
      }

      public static Vector3[] GetTSectionSecondLane()
      {
         return Strip(Vector3.forward, -2, -1);
      }

      private static Vector3[] Strip(Vector3 axis, int from, int to)
      {
         Vector3[] points = new Vector3[to - from + 1];
         for (int i = 0; i < points.Length; i++)
         {
            points[i] = axis * ((from + i) * SectionLength);
         }
         return points;
      }
   }
}
