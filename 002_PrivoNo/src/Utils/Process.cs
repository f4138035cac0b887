/*
 * Wraps an argument in double quotes, doubling backslashes before quotes or at the end, so a"b
 * becomes "a\"b".
 */
using System.Text.RegularExpressions;

namespace PrivoNo.Utils
{
	internal static class Process
	{
		public static string EscapeArgument(string argument)
		{
			string escaped = Regex.Replace(argument, "(\\\\*)\"", "$1$1\\\"");
			escaped = "\"" + Regex.Replace(escaped, "(\\\\+)$", "$1$1") + "\"";
			return escaped;
		}
	}
}
