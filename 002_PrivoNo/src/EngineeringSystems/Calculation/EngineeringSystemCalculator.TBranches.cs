/*
 * Builds a JSON record for a three-ended T branch, appends it to JSON.T_Branches and records its
 * ID as LastCreatedElementId. Numbers are stored as en-US strings, and each end's dimensions come
 * from GetDimensionsStructure.
 */
using Newtonsoft.Json.Linq;
using Serilog;
using System;
using System.Linq.Expressions;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {

        #region Branches

        public void Add_T_Branch(int ID, double[] X, double[] Y, double[] Z, int[] ConnectedElementID, FlowDirection[] FlowDirection, DimensionsStructure[] Dimensions, bool FillOutputs, bool UseFixedSeria, int SystemID = 0)
        {
            dynamic item = new JObject();
            item.ID = Convert.ToString(ID, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            item.KMS = Convert.ToString(1, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            item.Ends = new JArray();

            // Reads indices 0 to 2 of every array, so each array needs at least three entries or
            // this throws; extra entries are ignored.
            for (int i = 0; i < 3; i++)
            {
                dynamic end = new JObject();
                // The en-US culture keeps a dot as the decimal separator, so 1.5 becomes "1.5" on
                // any machine.
                end.X = Convert.ToString(X[i], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                end.Y = Convert.ToString(Y[i], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                end.Z = Convert.ToString(Z[i], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                end.C_ID = Convert.ToString(ConnectedElementID[i], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                end.Dir = Convert.ToString(Convert.ToInt32(FlowDirection[i]), System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                end.Dimensions = GetDimensionsStructure(Dimensions[i]);
                // The same flag is copied onto all three ends, as "1" for true and "0" for false.
                end.FillOutputs = Convert.ToString(Convert.ToInt32(FillOutputs), System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                item.Ends.Add(end);
            }

            item.UseFixedSeria = UseFixedSeria;
            // A zero SystemID leaves the key out.
            if (SystemID != 0) item.SystemId = Convert.ToString(SystemID, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            JSON.T_Branches.Add(item);
            LastCreatedElementId = ID;
        }
        #endregion
    }
}
