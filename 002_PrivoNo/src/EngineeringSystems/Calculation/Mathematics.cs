/*
 * Computes a circle's area from its diameter and compares two doubles with a tolerance taken from
 * the shared epsilon.
 */
using System;
using PrivoNo.Settings;

namespace PrivoNo.EngineeringSystems.Calculation
{   
	/// <summary>
	/// Статический класс реализующий полезные математические операции.
	/// </summary>
    public static class Mathematics
    {
        public static double CalcCircleArea(double Diameter)
        {
            return System.Math.PI * Diameter * Diameter / 4.0;
        }

        public static int CompareDoubles( double a, double b )
        {
            // Differences under Constants.EPS count as equal. Otherwise the sign gives -1 or 1, so
            // (1.0, 2.0) returns -1.
            if ( System.Math.Abs( a - b ) < Constants.EPS )
                return 0;
            else
                return System.Math.Sign( a - b );
        }
    }
}
