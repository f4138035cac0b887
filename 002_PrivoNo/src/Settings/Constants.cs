/*
 * Shared numeric and string constants; REVIT_EPS alone is computed during type initialization from
 * RuntimeSettings.Current, so reading it before RuntimeSettings.Initialize throws.
 */
namespace PrivoNo.Settings;

public class Constants
{
    public const double ES_DEFAULT_INSULATION_THERMAL_CONDUCTIVITY = 0.046;
    public const double ES_DEFAULT_PIPE_THERMNAL_CONDUCTIVITY = 0.38;
    public const int ES_SOURCE_INDEX = 1;
    public const double ES_DEFAULT_DUCT_THERMNAL_CONDUCTIVITY = 48;
    public const double EPS = 0.00000001;
    public const double INFINITY = 1000000000000000.0;
    public static readonly double REVIT_EPS = RuntimeSettings.Current.UIApp.Application.ShortCurveTolerance;
    public const string HCP_PROJECT_ID_PARAM_NAME = "HCP_Project ID";
    public const double ENGINEERING_SYSTEM_T_BRANCH_MAX_ANGLE_DIFFERENCE_DEGREES = 7;
}
