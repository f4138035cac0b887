/*
 * Extension methods that compare doubles within a tolerance, by default Constants.EPS, so that
 * tiny rounding differences do not change the result.
 */
using PrivoNo.Settings;

namespace PrivoNo.Utils
{
    public static class Comparers
    {
        public static bool IsEquals(this double first, double other, double epsilon = Constants.EPS)
        {
            return Math.Abs(first - other) < epsilon;
        }

        /// <summary>
        /// With epsilon 0.01, 1.02 counts as greater than 1.0, but 1.005 does not, because IsEquals
        /// treats 1.005 and 1.0 as equal.
        /// </summary>
        public static bool IsGreaterThan(this double first, double other, double epsilon = Constants.EPS)
        {
            return first - other > epsilon;
        }

        public static bool IsLessThan(this double first, double other, double epsilon = Constants.EPS)
        {
            return first - other < -epsilon;
        }

        public static bool IsGreaterOrEqual(this double first, double other, double epsilon = Constants.EPS)
        {
            return first - other >= -epsilon;
        }

        /// <summary>
        /// This is the same test with an int on the left; the int is widened to double before the
        /// subtraction.
        /// </summary>
        public static bool IsGreaterOrEqual(this int first, double other, double epsilon = Constants.EPS)
        {
            return first - other >= -epsilon;
        }

        public static bool IsLessOrEqual(this double first, double other, double epsilon = Constants.EPS)
        {
            return first - other <= epsilon;
        }
    }
}
