using System;
using System.Globalization;
using Newtonsoft.Json.Linq;


namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {
        /// <summary>
        /// ID of the created element
        /// </summary>
        public int LastCreatedElementId = 0;

        /// <summary>
        /// Root document that every Add/Set method writes into. Members are created on demand
        /// through dynamic JObject access, but Insulations and Reductions must already hold arrays
        /// before AddInsulation or AddReduction runs.
        /// </summary>
        public dynamic JSON = new JObject();

        /// <summary>
        /// Adds insulation to the provided JSON object
        /// </summary>
        /// <param name="ID">Integer value defining the insulation ID</param>
        /// <param name="Name">String value defining insulation name </param>
        /// <param name="ThermalConductivity">Double value defining insulation ThermalConductivity
        /// <remarks>ThermalConductivity values ​​are in Watts per meter-Kelvin (W/m·K)</remarks>
        /// </param>
        public void AddInsulation(int ID, string Name, double ThermalConductivity)
        {
            dynamic Insulation = new JObject();
            // Numbers are written as en-US text so the decimal separator is always a dot, e.g.
            // 0.035 stays "0.035" rather than "0,035" on a machine whose culture uses a comma.
            Insulation.ID = Convert.ToString(ID, CultureInfo.GetCultureInfo("en-US"));
            Insulation.Name = Convert.ToString(Name, CultureInfo.GetCultureInfo("en-US"));
            Insulation.ThermalConductivity = Convert.ToString(ThermalConductivity, CultureInfo.GetCultureInfo("en-US"));
            JSON.Insulations.Add(Insulation);
        }

        /// <summary>
        /// Adds reduction to the provided JSON object
        /// </summary>
        /// <param name="ID">Integer value defining the reduction ID</param>
        /// <param name="Length">Double value defining reduction length  <para>Length value is in meters</para></param>
        /// <param name="InputDimensions">Structure that defines reduction input dimensions
        ///<para><b>Dimensions assignment depending on Shape property:</b></para>
        ///<para><b>Round</b> - only diameter value needs to be filled</para>
        ///<para><b>Rectangle</b> - all properties needs to be filled</para > 
        ///<para><b>OutsideDiameter</b> - only diameter value needs to be filled</para>
        /// </param>
        /// <param name="OutputDimensions">Structure that defines reduction output dimensions
        ///<para><b>Dimensions assignment depending on Shape property:</b></para>
        ///<para><b>Round</b> - only diameter value needs to be filled</para>
        ///<para><b>Rectangle</b> - all properties needs to be filled</para >
        ///<para><b>OutsideDiameter</b> - only diameter value needs to be filled</para>
        ///</param>
        /// <param name="UseFixedSeria">Boolean value defining whether to use standard dimension</param>
        public void AddReduction(int ID, double Length, DimensionsStructure InputDimensions, DimensionsStructure OutputDimensions, bool UseFixedSeria, int SystemID = 0)
        {
            dynamic Reduction = new JObject();
            Reduction.ID = Convert.ToString(ID, CultureInfo.GetCultureInfo("en-US"));
            Reduction.Length = Convert.ToString(Length, CultureInfo.GetCultureInfo("en-US"));
            Reduction.InputDimensions = GetDimensionsStructure(InputDimensions);
            Reduction.OutputDimensions = GetDimensionsStructure(OutputDimensions);
            // Stored as a JSON boolean, while the numeric fields around it are stored as text.
            Reduction.UseFixedSeria = UseFixedSeria;
            // A SystemID of 0 means none, and the SystemId member is then left out of the
            // reduction entirely.
            if (SystemID != 0){ Reduction.SystemId = Convert.ToString(SystemID, CultureInfo.GetCultureInfo("en-US"));};
            JSON.Reductions.Add(Reduction);
            // Reductions and sources update LastCreatedElementId; insulations do not.
            LastCreatedElementId = ID;
        }

        /// <summary>
        /// Adds source to the provided JSON object
        /// </summary>
        /// <param name="SourceID">Integer value defining class (element) ID</param>
        public void AddSource(int SourceID)
        {
            dynamic Source = new JObject();
            Source.ID = Convert.ToString(SourceID, CultureInfo.GetCultureInfo("en-US"));
            // Assigns rather than appends, so the document holds one source and a second call
            // replaces the first.
            JSON.Source = Source;
            LastCreatedElementId = SourceID;
        }

        /// <summary>
        /// Adds mass flow to the provided JSON object
        /// </summary>
        /// <param name="massFlow">Double value defining MassFlow <para>Mass flow values ​​are in kg/hr</para></param>
        public void AddMassFlow(double massFlow)
        {
            // Overwrites any earlier value; the figure is in kg/hr as text, e.g. 1250.5 becomes
            // "1250.5".
            JSON.MassFlow = Convert.ToString(massFlow, CultureInfo.GetCultureInfo("en-US"));
        }

        /// <summary>
        /// Sets the elevation of the source in the provided JSON object
        ///</summary>
        /// <param name="Elevation">Double value defining elevation <para>Elevation values ​​are in meters</para></param>
        public void SetSourceElevation(double Elevation)
        {
            // Source must be set first: AddSource replaces JSON.Source with a new object, so
            // calling it after this line drops the stored elevation.
            JSON.Source.Elevation = Convert.ToString(Elevation, CultureInfo.GetCultureInfo("en-US"));
        }
    }
}
