// Plain stand-in of the Revit API (a host program, not rebuilt here): rooms and spaces; a room
// contains the points inside its box.
namespace Autodesk.Revit.DB
{
    public abstract class SpatialElement : Element
    {
        protected SpatialElement(Document document, Level level, XYZ min, XYZ max) : base(document)
        {
            Level = level;
            Min = min;
            Max = max;
            Location = new LocationPoint((min + max) / 2);
        }

        public Level Level { get; }
        public double BaseOffset { get; set; }
        public XYZ Min { get; }
        public XYZ Max { get; }

        /// <summary>
        /// The test is an axis-aligned box from Min to Max with its edges included, so a point in a
        /// box corner counts as inside; Revit tests the room's actual bounded volume.
        /// </summary>
        public bool IsPointInRoom(XYZ p) => p.X >= Min.X && p.X <= Max.X && p.Y >= Min.Y && p.Y <= Max.Y && p.Z >= Min.Z && p.Z <= Max.Z;
    }

    public partial class Document
    {
        public Architecture.Room GetRoomAtPoint(XYZ point) => Elements.OfType<Architecture.Room>().FirstOrDefault(r => r.IsPointInRoom(point));
    }

    public class Phase : Element
    {
        public Phase(Document document, string name) : base(document) { Name = name; }
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public class Room : SpatialElement
    {
        public Room(Document document, Level level, XYZ min, XYZ max) : base(document, level, min, max)
        {
            Category = document.Settings.Categories[BuiltInCategory.OST_Rooms];
        }
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : SpatialElement
    {
        public Space(Document document, Level level, XYZ min, XYZ max) : base(document, level, min, max)
        {
            Category = document.Settings.Categories[BuiltInCategory.OST_MEPSpaces];
        }
    }
}
