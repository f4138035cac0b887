using System.Collections.Generic;
using Autodesk.Revit.DB;
using PrivoNo.Parameters;

namespace PrivoNo.Equipment
{
    /// <summary>
    /// Data of one equipment model or instance read from the portal's XML or JSON.
    /// </summary>
    public class EquipmentImporterData
    {
        public string Type;
        public string Subtype;
        public string Name;
        public string Companyid;
        public bool FamilyWithTypes;
        public List<CloudParameter> InstanceParameters = new List<CloudParameter>();
        public List<CloudParameter> FamilyParameters = new List<CloudParameter>();
        public string SpaceUniqueId;
        public double MarginFloor;
        public double Rotation;
        public XYZ Location;
        public int Count;
    }
}
