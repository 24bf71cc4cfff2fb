/*
 * Shared string constants for road kinds and city names, plus a substring test.
 */
namespace Traffic
{
    public static class WorldConstants
    {
        public const string Highway = "Highway";
        public const string Dirt = "Dirt";
        public const string TSection = "Tsection";
        public const string CrossSection = "CrossSection";

        /// <summary>
        /// A static array rather than a constant, so any code can replace its elements at runtime.
        /// </summary>
        public static string[] Cities = new string[]
        {
            "Armarillo",
            "Kerrvile",
            "Arlington",
            "Midland",
            "Odessa",
            "Roswell",
            "Fort Stockton",
            "Medina",
            "Killeen",
            "Waco",
            "Huntsville",
            "Round Rock",
            "Del Rio",

            "Falls City"
        };

        /// <summary>
        /// Case-sensitive ordinal substring test. For example, ("Highway_01", Highway) is true,
        /// while ("highway", Highway) is false. A null toValidate or a null value throws.
        /// </summary>
        public static bool Contains(string toValidate, string value)
        {
            return toValidate.Contains(value);
        }
    }
}
