/*
 * Builds a JSON description of a four-ended X branch and appends it to the shared JSON.X_Branches
 * collection. It also records the branch ID in LastCreatedElementId. Numbers are written as en-US
 * strings.
 */
using System;


using Newtonsoft.Json.Linq;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {

        public void Add_X_Branch(int ID, double[] X, double[] Y, double[] Z, int[] ConnectedElementID, FlowDirection[] FlowDirection, DimensionsStructure[] Dimensions, bool FillOutputs, bool UseFixedSeria, int SystemID = 0)
        {


            dynamic X_Branch = new JObject();

            // The en-US culture keeps formatting independent of the machine's locale, so an X of
            // 0.5 is written as "0.5" and not "0,5".
            X_Branch.ID = Convert.ToString(ID, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            X_Branch.KMS = Convert.ToString(1, System.Globalization.CultureInfo.GetCultureInfo("en-US"));
            X_Branch.Ends = new JArray();

            // Exactly four ends are read, so every array needs at least four entries; shorter
            // arrays throw IndexOutOfRangeException.
            for (int i = 0; i < 4; i++)
            {
                dynamic End = new JObject();
                End.X = Convert.ToString(X[i], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                End.Y = Convert.ToString(Y[i], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                End.Z = Convert.ToString(Z[i], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                End.C_ID = Convert.ToString(ConnectedElementID[i], System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                // The enum is stored as its integer value, so a member with value 1 becomes "1".
                End.Dir = Convert.ToString(Convert.ToInt32(FlowDirection[i]), System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                End.Dimensions = GetDimensionsStructure(Dimensions[i]);
                // The same flag is repeated on every end: true gives "1" and false gives "0".
                End.FillOutputs = Convert.ToString(Convert.ToInt32(FillOutputs), System.Globalization.CultureInfo.GetCultureInfo("en-US"));
                X_Branch.Ends.Add(End);
            }

            // This is stored as a JSON boolean, not as a string like the other fields.
            X_Branch.UseFixedSeria = UseFixedSeria;

            // SystemId is omitted entirely when it keeps its default of 0.
            if (SystemID != 0)
            {
                X_Branch.SystemId = Convert.ToString(SystemID, System.Globalization.CultureInfo.GetCultureInfo("en-US"));

            }

            JSON.X_Branches.Add(X_Branch);

            LastCreatedElementId = ID;
        }
    }
}
