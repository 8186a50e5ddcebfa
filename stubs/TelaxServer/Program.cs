/*
 * Stand-in for the Telax call-centre server, which cannot be had here. It serves only the data
 * paths the PullTelax services ask for, each from its own file (setting "Agents", "AgentSessions",
 * "AgentStatuses" or "Queues", default that name in lower case plus .json beside this file), read
 * on every request so that an edit shows on the next pass.
 */
var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

foreach (var (table, file) in new[] { ("Agent", "Agents"), ("AgentSession", "AgentSessions"), ("AgentStatus", "AgentStatuses"), ("Queue", "Queues") })
{
    app.MapGet("/Administrator/data/" + table, (string format) =>
    {
        if (format != "json")
        {
            return Results.BadRequest();
        }

        var path = Path.Combine(app.Environment.ContentRootPath, app.Configuration[file] ?? file.ToLowerInvariant() + ".json");
        return Results.Text(File.ReadAllText(path), "application/json");
    });
}

app.Run();
