// Plain stand-in of the Revit API (a host program, not rebuilt here): the shared-parameter file,
// read from the host's tab-separated text format (*META / *GROUP / *PARAM sections).
namespace Autodesk.Revit.DB
{
    public class DefinitionFile
    {
        DefinitionFile(string filename) { Filename = filename; }

        public string Filename { get; }
        public DefinitionGroups Groups { get; } = new DefinitionGroups();

        internal static DefinitionFile Read(string filename)
        {
            var file = new DefinitionFile(filename);
            var groups = new Dictionary<string, DefinitionGroup>();
            foreach (var line in File.ReadLines(filename))
            {
                // The host's column order is followed, but the data-category column f[4] is never
                // read here, so family-type parameters lose the category Revit records for them.
                var f = line.Split('\t');
                if (f[0] == "GROUP" && f.Length >= 3)
                    file.Groups.Add(groups[f[1]] = new DefinitionGroup(f[2]));
                else if (f[0] == "PARAM" && f.Length >= 6)
                {
                    var group = groups[f[5]];
                    group.Definitions.Add(new ExternalDefinition(f[2], Guid.Parse(f[1]), StorageOf(f[3]),
                        new ForgeTypeId("autodesk.spec:" + f[3]), group, f.Length < 7 || f[6] != "0", f.Length > 7 ? f[7] : string.Empty));
                }
            }
            return file;
        }

        static StorageType StorageOf(string dataType) => dataType switch
        {
            "TEXT" or "URL" or "MULTILINETEXT" => StorageType.String,
            "INTEGER" or "YESNO" => StorageType.Integer,
            "MATERIAL" or "FAMILYTYPE" => StorageType.ElementId,
            _ => StorageType.Double,
        };
    }

    public class DefinitionGroups : List<DefinitionGroup>
    {
    }

    public class DefinitionGroup
    {
        public DefinitionGroup(string name) { Name = name; }
        public string Name { get; }
        public Definitions Definitions { get; } = new Definitions();
    }

    public class Definitions : List<Definition>
    {
    }
}
