/*
 * Terminal heat exchanger type that adds no members to BaseHeatExchangerDto.
 */
using PrivoNo.EngineeringSystems.Calculation;

namespace PrivoNo.DataModels
{
	public class TerminalHeatExchangerDto : BaseHeatExchangerDto { }
}
