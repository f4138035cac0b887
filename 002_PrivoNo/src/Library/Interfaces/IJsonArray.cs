/*
 * Implemented by types that can render themselves as a JArray.
 */
using Newtonsoft.Json.Linq;

namespace PrivoNo.Library.Interfaces
{
	interface IJsonArray
	{
		JArray ToJsonArray();
	}
}
