/*
 * Two static helpers for diagnostics. One appends a line of text to a log file, by default log.txt
 * beside the executing assembly. The other builds a one-line description of a Revit element to put
 * in such messages.
 */
using System;
using System.IO;
using System.Reflection;


namespace PrivoNo.Logging
{
    internal class Logger
    {
        public static void WriteIntoFile( string message, string path = "", bool append = true )
        {
            if ( path == @"C:\Revit\test.txt" )
            {
                return;
            }
            if ( path == "" )
            {
                // With no path given, the log goes to log.txt in the folder of the loaded
                // assembly. With append true, the default, each call adds one line; with false,
                // the file is overwritten.
                path = Path.Combine( Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ), "log.txt" );
            }
            using ( StreamWriter sw = new StreamWriter( path, append ) )
            {
                sw.WriteLine( message );
            }
        }
        public static string ElementDescription( Autodesk.Revit.DB.Element e )
        {
            if ( null == e )
            {
                // A null element gives a placeholder text rather than an exception.
                return "<null>";
            }
            Autodesk.Revit.DB.FamilyInstance fi = e as Autodesk.Revit.DB.FamilyInstance;
            string typeName = e.GetType().Name;
            string categoryName = ( null == e.Category ) ? String.Empty : e.Category.Name + " ";
            string familyName = ( null == fi ) ? String.Empty : fi.Symbol.Family.Name + " ";
            // The type name is added only for family instances whose own name differs from it, so
            // it is not printed twice. Example: FamilyInstance, category Doors, family Door, type
            // and element both named A, id 12 gives "FamilyInstance Doors Door <12 A>".
            string symbolName = ( ( null == fi ) || e.Name.Equals( fi.Symbol.Name ) ) ? String.Empty : fi.Symbol.Name + " ";
            return String.Format( "{0} {1}{2}{3}<{4} {5}>",
                typeName, categoryName, familyName,
                symbolName, e.Id.IntegerValue, e.Name );
        }
    }
}
