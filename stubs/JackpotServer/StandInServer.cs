// Stand-in for the jackpot API server and media storage: answers the scripts' requests from one
// JSON data file, read at each request and written back when a request changes it.
using System;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.Extensions.Logging;

public static class StandInServer
{
    private static readonly object Gate = new object();
    private static readonly JsonSerializerOptions Compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    private static readonly JsonSerializerOptions Indented = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };

    public static WebApplication Create(string dataPath, string mediaPath, string url)
    {
        dataPath = Path.GetFullPath(dataPath);
        mediaPath = Path.GetFullPath(mediaPath);
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions
        {
            Args = new[] { "--hostBuilder:reloadConfigOnChange=false" },
            ContentRootPath = AppContext.BaseDirectory
        });
        builder.Logging.ClearProviders();
        builder.WebHost.UseUrls(url);
        WebApplication app = builder.Build();

        app.Use(async (context, next) =>
        {
            string body = await new StreamReader(context.Request.Body).ReadToEndAsync();
            context.Items["body"] = body;
            string target = context.Features.Get<IHttpRequestFeature>().RawTarget;
            Console.WriteLine(context.Request.Method + " " + target + (body.Length > 0 ? " " + body : ""));
            await next(context);
        });

        app.MapGet("/", () => Results.Text("ok"));

        app.MapGet("/terminales-jackpots/terminal/{mac}", (string mac) => Read(dataPath, data =>
            Answer(new JsonArray(Pick(Find(data, "terminales", "Mac", mac),
                "IdTerminal", "id_banca", "Mensaje", "id_cliente", "Background", "Frames", "Restart")))));

        app.MapPatch("/terminales-jackpots/{id}", (string id, HttpContext context) => Change(dataPath, context, (data, body) =>
        {
            Find(data, "terminales", "IdTerminal", id)["Restart"] = body["Restart"]?.DeepClone();
            return Results.Text("ok");
        }));

        app.MapGet("/terminales-links/terminal/{id}", (string id) => Read(dataPath, data =>
            Answer(new JsonArray(Find(data, "terminales", "IdTerminal", id)["Links"].AsArray()
                .Select(link => (JsonNode)new JsonObject { ["LinkId"] = link.DeepClone() }).ToArray()))));

        app.MapGet("/links/{id}", (string id) => Read(dataPath, data =>
            Answer(new JsonArray(Pick(Find(data, "links", "id_Link", id),
                "id_Link", "ValorJackpot", "LimiteJackpot", "BancaPremiada", "PosicionMaquina", "Id_TipoJackpot")))));

        app.MapGet("/bancas/{id}", (string id) => Read(dataPath, data =>
            Answer(Pick(Find(data, "bancas", "id", id), "Nombre", "direccion"))));

        app.MapGet("/jackpots-pagados/consorsio/{id}", (string id) => Read(dataPath, data =>
            Answer(new JsonArray(data["jackpotsPagados"].AsArray()
                .Where(paid => paid["id_Consorcio"]?.ToString() == id).TakeLast(5)
                .Select(paid => Pick(paid, "IdLink", "id_Banca", "direccion", "id_Consorcio", "ImporteJackpot", "PosicionMaquina", "FechaPago"))
                .ToArray()))));

        app.MapPost("/jackpots-pagados", (HttpContext context) => Change(dataPath, context, (data, body) =>
        {
            data["jackpotsPagados"].AsArray().Add(body);
            return Results.Text("ok");
        }));

        app.MapPost("/log-jackpots", (HttpContext context) => Change(dataPath, context, (data, body) =>
        {
            data["logs"].AsArray().Add(body);
            return Results.Text("ok");
        }));

        app.MapPost("/ultconexion", (string idTerminal) => Change(dataPath, null, (data, body) =>
        {
            Find(data, "terminales", "IdTerminal", idTerminal)["UltConexion"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
            return Results.Text("Ultima conexion guardada");
        }));

        app.MapPost("/terminalStatus", (string idTerminal, int status) => Change(dataPath, null, (data, body) =>
        {
            Find(data, "terminales", "IdTerminal", idTerminal)["Status"] = status;
            return Results.Text("Status " + status + " guardado");
        }));

        app.MapGet("/terminalMod", (string id_Banca) => Read(dataPath, data =>
            Results.Text(Find(data, "bancas", "id", id_Banca)["Modulo"].ToString())));

        app.MapGet("/jackpotMod", (string idModulo) => Read(dataPath, data =>
            Results.Text(Find(data, "modulos", "id", idModulo)["Activo"].GetValue<bool>() ? "true" : "false")));

        foreach (string kind in new[] { "logos", "frames" })
        {
            app.MapMethods("/JackpotMedia/" + kind + "/{name}", new[] { "GET", "HEAD" }, (string name) =>
            {
                string file = Path.Combine(mediaPath, kind, Path.GetFileName(name));
                return File.Exists(file)
                    ? Results.File(file, "image/png", lastModified: File.GetLastWriteTimeUtc(file))
                    : Results.NotFound();
            });
        }

        return app;
    }

    public static void Main(string[] args)
    {
        string data = Option(args, "--data", null);
        if (data == null)
        {
            Console.Error.WriteLine("usage: JackpotServer --data FILE [--media DIR] [--urls URL]");
            Environment.ExitCode = 2;
            return;
        }
        string media = Option(args, "--media", Path.Combine(AppContext.BaseDirectory, "media"));
        string url = Option(args, "--urls", "http://127.0.0.1:5080");
        Console.WriteLine("Stand-in jackpot server on " + url + ", data " + data + ", media " + media);
        Create(data, media, url).Run();
    }

    private static string Option(string[] args, string name, string fallback)
    {
        int index = Array.IndexOf(args, name);
        return index >= 0 && index + 1 < args.Length ? args[index + 1] : fallback;
    }

    // Missing records throw NotFoundException, answered with 404 by Read and Change.
    private sealed class NotFoundException : Exception
    {
    }

    private static JsonNode Find(JsonNode data, string list, string key, string value)
    {
        JsonNode found = data[list].AsArray().FirstOrDefault(item => item[key]?.ToString() == value);
        return found ?? throw new NotFoundException();
    }

    private static JsonNode Pick(JsonNode item, params string[] keys)
    {
        JsonObject picked = new JsonObject();
        foreach (string key in keys)
        {
            picked[key] = item[key]?.DeepClone();
        }
        return picked;
    }

    private static IResult Answer(JsonNode node)
    {
        return Results.Text(node.ToJsonString(Compact), "application/json");
    }

    private static IResult Read(string dataPath, Func<JsonNode, IResult> answer)
    {
        return Change(dataPath, null, (data, body) => answer(data), false);
    }

    private static IResult Change(string dataPath, HttpContext context, Func<JsonNode, JsonNode, IResult> change, bool save = true)
    {
        lock (Gate)
        {
            try
            {
                JsonNode data = JsonNode.Parse(File.ReadAllText(dataPath));
                JsonNode body = context == null ? null : JsonNode.Parse((string)context.Items["body"]);
                IResult result = change(data, body);
                if (save)
                {
                    File.WriteAllText(dataPath, data.ToJsonString(Indented) + "\n");
                }
                return result;
            }
            catch (NotFoundException)
            {
                return Results.NotFound();
            }
            catch (JsonException)
            {
                return Results.BadRequest();
            }
        }
    }
}
