/*
 * Parameter types numbered by position from 0. The @ prefixes let the names int, double and bool
 * stand.
 */
namespace PrivoNo.Parameters
{
    public enum CloudParameterTypes
    {
		length,
		flow,
        power,
		powerDensity,
		airFlowDensity,
		pressure,
		friction,
		voltage,
		temperature,
		angle,
		velocity,
		mass,
		text,
		@int,
		@double,
		@bool
	}
}
