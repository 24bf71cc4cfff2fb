namespace Traffic
{
   public enum RoadType
   {
      Normal,
      Highway
   }

   /// <summary>
   /// Travel direction of a strip of sections along its list order. The junction code says Up/Down
   /// and the road builder FORWARD/BACKWARD; both name the same two directions.
   /// </summary>
   public enum RoadDirection
   {
      Up,
      Down,
      FORWARD = Up,
      BACKWARD = Down
   }
}
