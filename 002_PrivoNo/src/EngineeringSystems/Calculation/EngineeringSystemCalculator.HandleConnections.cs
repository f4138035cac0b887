/*
 * Copies connections from IDWithOutputElement, a map from an element's ID to a list of output
 * element IDs, into the elements of the JSON model. Most element kinds store a single target as a
 * string. Lines, additional elements and unknown simple accessories get one JObject with an "ID"
 * entry appended to Outputs for each listed target. Lines and refnets also call AddEndToRefnet.
 * IDWithOutputElement and RefnetsIndexes must be filled before this runs, and an element whose ID
 * is not a key is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace PrivoNo.EngineeringSystems.Calculation;

public partial class EngineeringSystemCalculator
{
    /// <summary>
    /// Every ID is formatted with the en-US culture, so the stored strings do not depend on the
    /// machine's culture.
    /// </summary>
    protected void HandleConnections()
    {
        // The map is keyed by int, so each element's ID is cast before the lookup; the cast fails
        // if an ID cannot be read as an int.
        int elementId = (int)JSON.Source.ID;
        if (IDWithOutputElement.ContainsKey(elementId))
        {
            // Only the first listed target is kept and any later ones are ignored; a key mapped to
            // an empty list throws ArgumentOutOfRangeException here and in the other index-0
            // branches.
            JSON.Source.OutputElementID = Convert.ToString(IDWithOutputElement[elementId][0], CultureInfo.GetCultureInfo("en-US"));
        }

        foreach (var terminal in JSON.Terminals)
        {
            elementId = (int)terminal.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                // Terminals store their target in ConnectedElementID rather than OutputElementID.
                terminal.ConnectedElementID = Convert.ToString(IDWithOutputElement[elementId][0], CultureInfo.GetCultureInfo("en-US"));
            }
        }

        foreach (var regulatingTerminal in JSON.RegulatingTerminals)
        {
            elementId = (int)regulatingTerminal.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                regulatingTerminal.ConnectedElementID = Convert.ToString(IDWithOutputElement[elementId][0], CultureInfo.GetCultureInfo("en-US"));
            }
        }

        foreach (var damper in JSON.Dampers)
        {
            elementId = (int)damper.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                damper.OutputElementID = Convert.ToString(IDWithOutputElement[elementId][0], CultureInfo.GetCultureInfo("en-US"));
            }
        }

        foreach (var cap in JSON.Caps)
        {
            elementId = (int)cap.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                // Caps store their target in ParentElement.
                cap.ParentElement = Convert.ToString(IDWithOutputElement[elementId][0], CultureInfo.GetCultureInfo("en-US"));
            }
        }

        foreach (var tap in JSON.Taps)
        {
            elementId = (int)tap.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                tap.OutputElementID = Convert.ToString(IDWithOutputElement[elementId][0], CultureInfo.GetCultureInfo("en-US"));
            }
        }

        foreach (var reduction in JSON.Reductions)
        {
            elementId = (int)reduction.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                reduction.OutputElementID = Convert.ToString(IDWithOutputElement[elementId][0], CultureInfo.GetCultureInfo("en-US"));
            }
        }

        foreach (var UnionFitting in JSON.UnionFittings)
        {
            elementId = (int)UnionFitting.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                UnionFitting.OutputElementID = Convert.ToString(IDWithOutputElement[elementId][0], CultureInfo.GetCultureInfo("en-US"));
            }
        }

        foreach (var flange in JSON.Flanges)
        {
            elementId = (int)flange.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                flange.OutputElementID = Convert.ToString(IDWithOutputElement[elementId][0], CultureInfo.GetCultureInfo("en-US"));
            }
        }

        foreach (var lineElement in JSON.Lines)
        {
            elementId = (int)lineElement.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                foreach (int outputId in IDWithOutputElement[elementId])
                {
                    var end = new JObject();
                    end["ID"] = Convert.ToString(outputId, CultureInfo.GetCultureInfo("en-US"));
                    lineElement.Outputs.Add(end);

                    // The ID is read back from the string just written, so it matches outputId; only
                    // targets present in RefnetsIndexes are linked back.
                    if (RefnetsIndexes.ContainsKey((int)end["ID"]))
                    {
                        // The target ID, which is the key just found in RefnetsIndexes, is passed
                        // first and the line's ID second, with direction TO.
                        AddEndToRefnet(outputId, elementId, FlowDirection.TO);
                    }
                }
            }
        }

        foreach (var refnet in JSON.Refnets)
        {
            elementId = (int)refnet.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                foreach (int outputId in IDWithOutputElement[elementId])
                {
                    // Unlike the line branch, there is no RefnetsIndexes check here: every target
                    // of a refnet is passed, with the refnet's own ID first and direction FROM.
                    AddEndToRefnet(elementId, outputId, FlowDirection.FROM);
                }
            }
        }

        foreach (var additional in JSON.AdditionalElements)
        {
            elementId = (int)additional.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                foreach (int id in IDWithOutputElement[elementId])
                {
                    var end = new JObject();
                    end["ID"] = Convert.ToString(id, CultureInfo.GetCultureInfo("en-US"));
                    // Additional elements record every target in Outputs but make no
                    // AddEndToRefnet call.
                    additional.Outputs.Add(end);
                }
            }
        }

        foreach (var simpleAccessory in JSON.UnknownSimpleAccessory)
        {
            elementId = (int)simpleAccessory.ID;
            // TryGetValue does the lookup once, which gives the same result as the ContainsKey
            // check followed by the indexer used elsewhere.
            if (IDWithOutputElement.TryGetValue(elementId, out List<int> outputIds))
            {
                foreach (int outputId in outputIds)
                {
                    var end = new JObject();
                    end["ID"] = Convert.ToString(outputId, CultureInfo.GetCultureInfo("en-US"));
                    simpleAccessory.Outputs.Add(end);
                }
            }
        }

        foreach (var terminalHeatExchangers in JSON.TerminalHeatExchangers)
        {
            elementId = (int)terminalHeatExchangers.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                foreach (int outputId in IDWithOutputElement[elementId])
                {
                    // Each pass overwrites OutputElementID, so the last listed target is kept:
                    // [12, 15] ends as "15", whereas the index-0 branches would keep "12".
                    terminalHeatExchangers.OutputElementID = Convert.ToString(outputId, CultureInfo.GetCultureInfo("en-US"));
                }
            }
        }

        foreach (var regulatingTerminalHeatExchangers in JSON.RegulatingTerminalHeatExchangers)
        {
            elementId = (int)regulatingTerminalHeatExchangers.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                foreach (int outputId in IDWithOutputElement[elementId])
                {
                    // As with terminal heat exchangers, the last listed target is the one kept.
                    regulatingTerminalHeatExchangers.OutputElementID =
                        Convert.ToString(outputId, CultureInfo.GetCultureInfo("en-US"));
                }
            }
        }

        foreach (var valves in JSON.Valves)
        {
            elementId = (int)valves.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                // Valves keep the first listed target, like the other single-target kinds.
                valves.OutputElementID = Convert.ToString(IDWithOutputElement[elementId][0], CultureInfo.GetCultureInfo("en-US"));
            }
        }

        foreach (var indoorUnits in JSON.IndoorUnits)
        {
            elementId = (int)indoorUnits.ID;
            if (IDWithOutputElement.ContainsKey(elementId))
            {
                foreach (int outputId in IDWithOutputElement[elementId])
                {
                    // Indoor units keep the last listed target because each pass overwrites the
                    // one before.
                    indoorUnits.OutputElementID = Convert.ToString(outputId, CultureInfo.GetCultureInfo("en-US"));
                }
            }
        }
    }
}
