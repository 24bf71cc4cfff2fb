/*
 * Flag helpers for enums that unbox both operands to int. Only int-backed enums convert; others
 * fail the unboxing. On failure, Has and Is return false, while Add and Remove rethrow as
 * ArgumentException.
 */
using System;

namespace WelbeVel.Utility
{
    public static class EnumerationExtensions
    {

        public static bool Has<T>(this Enum type, T value)
        {
            try
            {
                // Example: type 0110 and value 0010 give 0010, which equals value, so true. Value
                // 1010 gives 0010, so false.
                return (((int)(object)type & (int)(object)value) == (int)(object)value);
            }
            catch
            {
                return false;
            }
        }

        public static bool Is<T>(this Enum type, T value)
        {
            try
            {
                return (int)(object)type == (int)(object)value;
            }
            catch
            {
                return false;
            }
        }

        public static T Add<T>(this Enum type, T value)
        {
            try
            {
                // Returns a new value and leaves type unchanged. T must be the enum type for the
                // cast back to succeed.
                return (T)(object)((int)(object)type | (int)(object)value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(
                    string.Format(
                        "Could not append value from enumerated type '{0}'.",
                        typeof(T).Name
                        ), ex);
            }
        }

        public static T Remove<T>(this Enum type, T value)
        {
            try
            {
                return (T)(object)((int)(object)type & ~(int)(object)value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(
                    string.Format(
                        "Could not remove value from enumerated type '{0}'.",
                        typeof(T).Name
                        ), ex);
            }
        }
    }
}
