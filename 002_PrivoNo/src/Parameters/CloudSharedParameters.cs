/*
 * Lazily creates one shared instance that opens the plugin's own shared parameter file and looks
 * up its definitions by name. The constructor saves the user's shared parameter file path and
 * points Revit at the plugin file just long enough to open it. It then puts the user's path back.
 * A missing plugin file or a failed open throws.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace PrivoNo.Parameters
{
    internal class CloudSharedParameters
    {
        /// <summary>
        /// The file sits in Files\SPF next to the assembly, and its name carries the current
        /// language code, as SPF.&lt;code&gt;.txt.
        /// </summary>
        protected string _CloudSPFFile = Path.Combine(
            Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ),
        "Files\\SPF\\SPF." + PrivoNo.Utils.LanguageUtils.GetCurrentLanguageCode() + ".txt" );
        protected string _UserSPFFile;
        private static CloudSharedParameters _Instance;
        private DefinitionFile _defFile;
        public static CloudSharedParameters Instance
        {
            get
            {
                if ( _Instance == null )
                {
                    // Built on first access. If the constructor throws, _Instance stays null and
                    // the next access tries again.
                    _Instance = new CloudSharedParameters();
                }
                return _Instance;
            }
        }

        private CloudSharedParameters()
        {
            _UserSPFFile = Settings.RuntimeSettings.Current.UIApp.Application.SharedParametersFilename;
            if ( !File.Exists( _CloudSPFFile ) )
            {
                throw new Exception( Resources.UnknownErrors.NoSharedParametersFileFoud );
            }
            SetCloudSPFFile();
            _defFile = Settings.RuntimeSettings.Current.UIApp.Application.OpenSharedParameterFile();
            // The user's path is restored before the null check, so it is put back even when
            // opening returns null.
            SetUserSPFFile();
            if ( _defFile == null )
            {
                throw new Exception( Resources.UnknownErrors.NoSharedParametersFileFoud );
            }
        }
        public void SetCloudSPFFile()
        {
            Settings.RuntimeSettings.Current.UIApp.Application.SharedParametersFilename = _CloudSPFFile;
        }

        public void SetUserSPFFile()
        {
            Settings.RuntimeSettings.Current.UIApp.Application.SharedParametersFilename = _UserSPFFile;
        }

        public DefinitionFile DefFile
        {
            get { return _defFile; }
        }

        public ExternalDefinition GetDefinition( string sharedParameterName )
        {
            // Searches every group with a case-sensitive name match. A name found in several
            // groups gives the first match in group order.
            IEnumerable<ExternalDefinition> defs = from a in _defFile.Groups.Cast<DefinitionGroup>().SelectMany( dg => ( dg.Definitions.Cast<ExternalDefinition>() ), ( dg, d ) => new { dg, d } ) where ( a.d.Name == sharedParameterName ) select a.d;
            // The query is never null; an empty result throws with the missing name.
            if ( defs == null || defs.Count() < 1 )
            {
                throw new Exception( string.Format( Resources.UnknownErrors.SharedParametersFileDoesNotContainParameter, sharedParameterName ) );
            }
            else
            {
                return defs.First();
            }
        }
    }
}
