/*
 * Implemented by types that can render themselves as a JObject.
 */
using Newtonsoft.Json.Linq;

namespace PrivoNo.Library.Interfaces
{
	interface IJsonObject
	{
		JObject ToJsonObject();
	}
}
