/*
 * Handler result that also carries a map between integer connector ids.
 */
using System.Collections.Generic;

namespace PrivoNo.EngineeringSystems.ElementHandlers;

public class CollectorHandlerResult : ElementHandlerResult
{
    public Dictionary<int, int> ConnectorsIdsMap { get; set; } = new();
}
