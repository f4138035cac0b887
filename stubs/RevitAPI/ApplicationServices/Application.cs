// Plain stand-in of the Revit API (a host program, not rebuilt here): the host application, its
// version and language, and the shared-parameter file it opens.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public enum LanguageType
    {
        Unknown = -1, English_USA = 0, German, Spanish, French, Italian, Dutch, Chinese_Simplified,
        Chinese_Traditional, Japanese, Korean, Russian, Czech, Polish, Hungarian, Brazilian_Portuguese, English_GB,
    }

    public class ControlledApplication
    {
        public string VersionBuild { get; set; } = "20240110_1515(x64)";
        public LanguageType Language { get; set; } = LanguageType.English_USA;
    }

    public class Application : ControlledApplication
    {
        public string SharedParametersFilename { get; set; } = string.Empty;
        public double ShortCurveTolerance => 0.00256026455729167;
        public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();

        public Document OpenDocumentFile(string filename) => Document.Open(this, filename);

        /// <summary>
        /// Reads the file named in SharedParametersFilename (the host's shared-parameter text
        /// format); null when there is none.
        /// </summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename) || !File.Exists(SharedParametersFilename))
                return null;
            return DefinitionFile.Read(SharedParametersFilename);
        }
    }
}
