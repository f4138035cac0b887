// Plain stand-in of the Revit API (a host program, not rebuilt here): structural usage of a placed
// family instance.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural = 0, Beam = 1, Brace = 2, Column = 3, Footing = 4, UnknownFraming = 5 }
}
