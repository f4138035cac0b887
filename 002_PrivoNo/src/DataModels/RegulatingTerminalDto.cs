/*
 * Regulating terminal that adds a type and a series name as strings.
 */
namespace PrivoNo.DataModels
{
	public class RegulatingTerminalDto : BaseElementDto
	{
		public string Type { get; set; }
		public string SeriaName { get; set; }
	}
}
