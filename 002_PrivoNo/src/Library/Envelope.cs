/*
 * Holds minimum and maximum X and Y as plain doubles.
 */
namespace PrivoNo.Library
{
    public struct Envelope
    {
        public double MinX;
        public double MinY;
        public double MaxX;
        public double MaxY;
    }
}
