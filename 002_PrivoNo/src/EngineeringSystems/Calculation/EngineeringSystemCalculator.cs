namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    { 
        /// <summary>
        /// Identifier of the most recently created model element.
        /// </summary>
        public int LastCreatedElementId;
        /// <summary>
        /// Loaded JSON data that drives the calculation.
        /// </summary>
        public object JSON;
         
    }
}
