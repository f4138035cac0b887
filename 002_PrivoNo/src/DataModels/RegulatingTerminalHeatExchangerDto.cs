/*
 * Terminal heat exchanger that adds valve type, CID and series name strings.
 */
namespace PrivoNo.DataModels
{
	public class RegulatingTerminalHeatExchangerDto : TerminalHeatExchangerDto
	{
		public string ValveType { get; set; }
		public string CID { get; set; }
		public string SeriaName { get; set; }
	}
}
