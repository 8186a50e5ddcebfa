/*
 * Stand-in for the Telax call-centre server, which cannot be had here. It serves only the agent
 * data path the PullTelax services ask for, reading the agents file (setting "Agents", default
 * agents.json beside this file) on every request so that an edit shows on the next pass.
 */
var builder = WebApplication.CreateBuilder(args);
var app = builder.Build();

app.MapGet("/Administrator/data/Agent", (string format) =>
{
    if (format != "json")
    {
        return Results.BadRequest();
    }

    var path = Path.Combine(app.Environment.ContentRootPath, app.Configuration["Agents"] ?? "agents.json");
    return Results.Text(File.ReadAllText(path), "application/json");
});

app.Run();
