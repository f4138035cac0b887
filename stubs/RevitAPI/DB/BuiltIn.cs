// Plain stand-in of the Revit API (a host program, not rebuilt here): built-in parameter and
// category ids. Values the add-in casts from raw integers keep those integers.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Only these few ids are defined here, while Revit's enums have far more members, so casting
    /// any other raw integer gives an unnamed value.
    /// </summary>
    public enum BuiltInParameter : long
    {
        INVALID = -1,
        RBS_CURVE_WIDTH_PARAM = -1114101,
        RBS_CURVE_HEIGHT_PARAM = -1114102,
        RBS_CURVE_DIAMETER_PARAM = -1114103,
        RBS_DUCT_FLOW_PARAM = -1114132,
        RBS_DUCT_MASS_FLOW_PARAM = -1114133,
        RBS_PIPE_DIAMETER_PARAM = -1140231,
        CURVE_ELEM_LENGTH = -1004005,
        CONNECTOR_DIAMETER = -1140333,
        CONNECTOR_RADIUS = -1140334,
        CONNECTOR_WIDTH = -1140335,
        CONNECTOR_HEIGHT = -1140336,
        FAMILY_CONTENT_PART_TYPE = -1140403,
        RBS_FAMILY_CONTENT_PART_TYPE = -1140404,
        MATERIAL_ID_PARAM = -1001250,
        PIPE_MATERIAL_PARAM = -1140246,
        ROOM_PHASE = -1006090,
        WALL_KEY_REF_PARAM = -1001107,
    }

    public enum BuiltInCategory : long
    {
        INVALID = -1,
        OST_ProjectInformation = -2003101,
        OST_Levels = -2000240,
        OST_DesignOptions = -2000244,
        OST_ProjectBasePoint = -2001271,
        OST_Rooms = -2000160,
        OST_MEPSpaces = -2003600,
        OST_DuctCurves = -2008000,
        OST_DuctFitting = -2008010,
        OST_DuctAccessory = -2008016,
        OST_DuctTerminal = -2008013,
        OST_FlexDuctCurves = -2008020,
        OST_DuctSystem = -2008015,
        OST_MechanicalEquipment = -2001140,
        OST_PipeCurves = -2008044,
        OST_PipeFitting = -2008049,
        OST_PipeAccessory = -2008055,
        OST_FlexPipeCurves = -2008050,
        OST_PipingSystem = -2008043,
    }
}
