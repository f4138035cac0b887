// Plain stand-in of the web service behind PluginSettings.ServiceURL (the real one is not
// reachable here): answers the HTTP calls the add-in makes, from the data it is sent, and no more.
// Start: dotnet run --project stubs/CloudService -- --urls http://localhost:5080
// and point the add-in at it with PRIVONO_SERVICE_URL=http://localhost:5080.
using System.Collections.Concurrent;
using System.Globalization;
using System.Text.Json.Nodes;

WebServiceStandIn.CloudService.Build(args).Run();

namespace WebServiceStandIn
{
    public static class CloudService
    {
        /// <summary>Calculations created through esc/calculator: id → (type, system data).</summary>
        static readonly ConcurrentDictionary<string, (string Type, JsonNode Data)> Calculations = new();
        static int _lastId;

        public static WebApplication Build(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();
            app.MapPost("/esc/calculator/create", async (HttpRequest request) =>
            {
                var data = await SystemData(request);
                if (data == null)
                    return Fail("system_data is not a JSON object.");
                string id = Interlocked.Increment(ref _lastId).ToString(CultureInfo.InvariantCulture);
                Calculations[id] = (request.Query["type"].ToString(), data);
                return Results.Json(new { success = true, id });
            });
            app.MapPost("/esc/calculator/update", async (HttpRequest request) =>
            {
                string id = request.Query["id"].ToString();
                var data = await SystemData(request);
                if (data == null)
                    return Fail("system_data is not a JSON object.");
                if (!Calculations.TryGetValue(id, out var calculation))
                    return Fail($"Calculation {id} not found.");
                Calculations[id] = (calculation.Type, data);
                return Results.Json(new { success = true, id });
            });
            app.MapPost("/radiator/recalcWaterTemp", async (HttpRequest request) => RecalculateRadiators(await Body(request)));
            app.MapPost("/indoorUnit/recalc", async (HttpRequest request) => RecalculateIndoorUnits(await Body(request)));
            app.MapPost("/vrfSystemCalculationApi/calc", async (HttpRequest request) =>
                CalculateVrfSystem(await Body(request), request.Query["id"].ToString()));
            return app;
        }

        static IResult Fail(string message) => Results.Json(new { success = false, message });

        static async Task<JsonNode> SystemData(HttpRequest request)
        {
            var form = await request.ReadFormAsync();
            return Parse(form["system_data"].ToString()) as JsonObject;
        }

        static async Task<JsonNode> Body(HttpRequest request) => Parse(await new StreamReader(request.Body).ReadToEndAsync());

        static JsonNode Parse(string text)
        {
            try { return JsonNode.Parse(text); }
            catch (System.Text.Json.JsonException) { return null; }
        }

        static double Number(JsonNode node) => node == null ? 0 : double.Parse(node.ToString(), CultureInfo.InvariantCulture);

        /// <summary>
        /// Each radiator must give its required power plus its reserve at its water temperatures;
        /// a radiator whose temperatures cannot heat the room (inlet above outlet above room) or
        /// with no required power is not recalculated and is named in the warnings.
        /// </summary>
        static IResult RecalculateRadiators(JsonNode body)
        {
            if (body?["radiators"] is not JsonArray radiators)
                return Results.Json(new { success = false, error = "No radiators sent." });
            var result = new JsonArray();
            var warnings = new List<string>();
            foreach (var radiator in radiators)
            {
                double inlet = Number(radiator["waterInletTemp"]), outlet = Number(radiator["waterOutletTemp"]);
                double room = Number(radiator["roomTemperature"]), required = Number(radiator["requiredPower"]);
                bool recalculated = required > 0 && inlet > outlet && outlet > room;
                var entry = new JsonObject { ["uniqueId"] = radiator["uniqueId"]?.ToString(), ["recalculated"] = recalculated };
                if (recalculated)
                {
                    double power = required * (1 + Number(radiator["heatingPowerReserve"]) / 100);
                    entry["parameters"] = new JsonArray(new JsonObject { ["code"] = "HCP_EQUIPMENT_REQUIRED_HEATING_POWER", ["value"] = power.ToString(CultureInfo.InvariantCulture) });
                }
                else
                    warnings.Add($"Radiator {radiator["id"]}: no required power or water temperatures {inlet}/{outlet} cannot heat a room at {room}.");
                result.Add(entry);
            }
            return Results.Json(new JsonObject { ["success"] = true, ["warnings"] = string.Join("\n", warnings), ["result"] = result });
        }

        /// <summary>Each indoor unit gets the cooling power range its deviation percents allow.</summary>
        static IResult RecalculateIndoorUnits(JsonNode body)
        {
            if (body?["indoorUnits"] is not JsonArray units)
                return Fail("No indoor units sent.");
            var result = new JsonArray();
            foreach (var unit in units)
            {
                double power = Number(unit["coolingPower"]);
                result.Add(new JsonObject
                {
                    ["id"] = unit["id"]?.ToString(),
                    ["uniqueId"] = unit["uniqueId"]?.ToString(),
                    ["minCoolingPower"] = power * (1 - Number(unit["lowerCoolingPowerDeviationPercent"]) / 100),
                    ["maxCoolingPower"] = power * (1 + Number(unit["upperCoolingPowerDeviationPercent"]) / 100),
                });
            }
            return Results.Json(new JsonObject { ["success"] = true, ["result"] = result });
        }

        /// <summary>Copper sizes by the cooling power (kW) a pipe carries: liquid and gas diameters (mm), refrigerant per metre of liquid pipe (kg).</summary>
        static readonly (double UpToKw, double Liquid, double Gas, double KgPerM)[] PipeSizes =
        {
            (5.6, 6.35, 12.7, 0.022), (16, 9.52, 15.88, 0.054), (22.4, 9.52, 19.05, 0.054), (33, 9.52, 22.22, 0.054),
            (47, 12.7, 28.58, 0.11), (71, 15.88, 28.58, 0.17), (double.MaxValue, 19.05, 34.92, 0.25),
        };

        /// <summary>
        /// Sizes the pipe leading to each refnet and indoor unit by the cooling power downstream of
        /// it (the outdoor unit's total shared evenly by the indoor units, summed up the parent-id
        /// links), names each refnet by that power and sums the refrigerant charge of the liquid
        /// pipes over their lengths.
        /// </summary>
        static IResult CalculateVrfSystem(JsonNode body, string id)
        {
            var structure = body?["structure"] as JsonObject;
            var nodes = structure?.ToDictionary(p => p.Key, p => p.Value) ?? new();
            int units = nodes.Values.Count(n => n?["key"]?.ToString() == "indoorUnit");
            if (units == 0)
                return Results.Json(new { message = "The system has no indoor units." });
            double unitPower = Number(body["externalBlock"]?["data"]?["coolingPower"]) / units;
            var children = nodes.GroupBy(n => n.Value?["parent-id"]?.ToString() ?? "").ToDictionary(g => g.Key, g => g.Select(n => n.Key).ToList());
            double Downstream(string key, int depth) => depth > nodes.Count ? 0
                : nodes[key]?["key"]?.ToString() == "indoorUnit" ? unitPower
                : children.GetValueOrDefault(key, new()).Sum(child => Downstream(child, depth + 1));

            var result = new JsonObject();
            double freonCharge = 0;
            foreach (var (key, node) in nodes)
            {
                double power = Downstream(key, 0);
                var size = PipeSizes.First(s => power <= s.UpToKw);
                freonCharge += Number(node?["data"]?["innerTubeLength"]) * size.KgPerM;
                var entry = new JsonObject
                {
                    ["pipe-diam"] = new JsonObject
                    {
                        ["liquid_pipe"] = new JsonObject { ["diameter"] = Math.Round(size.Liquid / 1000, 5) },
                        ["gas_pipe"] = new JsonObject { ["diameter"] = Math.Round(size.Gas / 1000, 5) },
                    },
                };
                if (node?["key"]?.ToString() == "tr")
                    entry["result-data"] = new JsonObject { ["model"] = power <= 22.4 ? "REFNET-22" : power <= 70 ? "REFNET-70" : "REFNET-135" };
                result[key] = entry;
            }
            if (id == "")
                id = Interlocked.Increment(ref _lastId).ToString(CultureInfo.InvariantCulture);
            return Results.Json(new JsonObject
            {
                ["message"] = "System is calculated",
                ["configuration"] = new JsonObject { ["freonCharge"] = Math.Round(freonCharge, 3), ["structure"] = result },
                ["data"] = new JsonObject { ["id"] = id },
            });
        }
    }
}
