/*
 * Splits the next line read from the stream into tokens, treating runs of spaces and tabs as one
 * separator.
 */
using System.IO;

namespace PrivoNo.EngineeringSystems.Calculation
{
	internal static class CommonFunctions
	{
		public static string[] ReadArrayOfTokens(StreamReader input_file)
		{
			return input_file.ReadLine().Split(new char[]
			{
				' ',
				'\t'
			}, System.StringSplitOptions.RemoveEmptyEntries);
		}
	}
}
