/*
 * Builds the service address of the quotation page for a calculated VRF system. The user picks a
 * system; its base equipment must be a VRF outdoor unit and the system must carry a calculation
 * id, and each unmet condition throws a known error instead of returning an address.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using PrivoNo.DB;
using PrivoNo.CloudService;
using PrivoNo.Parameters;
using PrivoNo.EngineeringSystems;
using PrivoNo.Equipment;
using PrivoNo.Library.Exceptions;
using PrivoNo.Resources;

namespace PrivoNo.Interface.Commands.VRF.Calculation
{
    [Transaction(TransactionMode.Manual)]
    public class OfferForming : ServiceWindowCommand
    {
        protected override Utils.URL URL(Utils.URL URL)
        {
            var system = new VRFSystem(_Revit.Application, EngineeringSystems.Calculation.CalculationType.CALCULATE_DIMENSIONS_NO_BALANCING, false);
            Calculation.ShowSelectMessage();
            system.GetSystemsByPicking();
            // Only the supply system tree is checked; a null base equipment skips to the final
            // else and reports that no base equipment was selected.
            var baseEquipment = system.SupplySystemTree.MEPSystem.BaseEquipment;

            if (baseEquipment != null)
            {
                CloudElement outdoorUnitElement = new CloudElement(baseEquipment);

                if (outdoorUnitElement.Is(EquipmentTypes.ET_VRF_OUTDOOR_UNIT))
                {
                    CloudElement systemElement = new CloudElement(system.SupplySystemTree.MEPSystem);

                    var id = systemElement.GetParameter(CloudParameters.HCP_SYSTEM_CALCULATION_ID).Value.AsText;

                    // The id is read from the system element, not from the outdoor unit; an empty
                    // value means no calculation id is stored, so no quotation can be requested.
                    if (id != "")
                    {
                        URL.Path = "/vrf/createQuotation";
                        URL.AddQuery("id", id);
                    }
                    else
                    {
                        throw new KnownErrorException(KnownErrors.VRFSystemIsNotCalculated, "");
                    }
                }
                else
                {
                    throw new KnownErrorException(KnownErrors.SelectedElementNotInVRFSystem, "");
                }
            }
            else
            {
                throw new KnownErrorException(KnownErrors.VRFSystemBaseEquipmentNotSelected, "");
            }


            return URL;

        }
    }
}
