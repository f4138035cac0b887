/*
 * Mutable public data record for one unit: identity, supply and exhaust airflow, pressure and
 * power, pricing, and specification text.
 */
namespace PrivoNo
{
    public class AHU
    {
        /// <summary>
        /// Every string field starts as an empty string rather than null, so a fresh instance can
        /// be read without null checks.
        /// </summary>
        public string series = "";
        public string name = "";
        public string code = "";
        public int phase = 1;
        public int voltage = 1;
        public double supplyAirFlow = 0;
        public double exhaustAirFlow = 0;
        public double supplyTotalPressure = 0;
        public double exhaustTotalPressure = 0;
        public double supplyTotalPower = 0;
        public double exhaustTotalPower = 0;
        public double currency = 0;
        public double price = 0;
        public string fullNameForSpec = "";
        public string weight = "";
        public string manufacturer = "";
        /// <summary>
        /// Defaults to true, while Section uses the opposite sense with doNotDrawBase defaulting to
        /// false.
        /// </summary>
        public bool drawBase = true;
        public string familyName = "";
    }
}
