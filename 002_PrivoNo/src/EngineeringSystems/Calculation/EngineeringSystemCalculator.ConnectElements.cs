/*
 * Records which output elements each ID feeds, and appends connection ends as JSON objects with
 * string ID and direction to refnet entries in the calculator's JSON model.
 */
using System.Collections.Generic;

namespace PrivoNo.EngineeringSystems.Calculation
{
    public partial class EngineeringSystemCalculator
    {

        public void ConnectWithOutputElement(int ID, int OutputElementID)
        {
            // The list is created on first use, so repeated calls for one ID accumulate targets,
            // duplicates included.
            if (!IDWithOutputElement.ContainsKey(ID))
            {
                IDWithOutputElement[ID] = new List<int>();
            }
            IDWithOutputElement[ID].Add(OutputElementID);
        }

        public void AddEndToRefnet(int RefnetID, int ConnectedElementID, FlowDirection Direction)
        {
            dynamic End = new Newtonsoft.Json.Linq.JObject();

            End.ID = ConnectedElementID.ToString();
            // The direction is stored as its integer value written as text.
            End.Direction = ((int)Direction).ToString();
            // RefnetsIndexes translates the refnet ID into its position within JSON.Refnets.
            JSON.Refnets[RefnetsIndexes[RefnetID]].Ends.Add(End);
        }
    }
}
