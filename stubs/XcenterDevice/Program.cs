// Stand-in for the xcenter service of a controller device (port 19000), which these machines lack.
// It answers the hardware queries of XxControllerInfoManagerService and XxControllerCabinetController
// from the device state in device.json, and serves the WebSocket /api/v1/xcenter/ws of
// XxControllerListener, pushing to its clients the events posted to /api/v1/xcenter/events.
// Start: dotnet run --project stubs/XcenterDevice (listens on http://127.0.0.1:19000, or --urls).
using System.Collections.Concurrent;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:19000");
}

var app = builder.Build();
app.UseWebSockets();

JsonNode device = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "device.json")));
var clients = new ConcurrentDictionary<WebSocket, SemaphoreSlim>();

// Hardware queries: the connection mode, the receiver cards; the posted cabinet state is kept.
app.MapGet("/api/v1/xcenter/device", () => Results.Json(new
{
    connectionMode = (string)device["connectionMode"],
}));
app.MapGet("/api/v1/xcenter/device/receivercards", () => Results.Text(device["receiverCards"].ToJsonString(), "application/json"));
app.MapPost("/api/v1/xcenter/cabinet/state", (JsonObject body) =>
{
    device["cabinetState"] = (int)body["state"];
    return Results.Ok();
});

// Live events: the device only pushes; the client's close is answered.
app.Map("/api/v1/xcenter/ws", async (HttpContext context) =>
{
    if (!context.WebSockets.IsWebSocketRequest)
    {
        context.Response.StatusCode = 400;
        return;
    }

    using WebSocket socket = await context.WebSockets.AcceptWebSocketAsync();
    clients[socket] = new SemaphoreSlim(1);
    var buffer = new byte[1024];
    try
    {
        while (socket.State == WebSocketState.Open || socket.State == WebSocketState.CloseSent)
        {
            WebSocketReceiveResult result = await socket.ReceiveAsync(buffer, CancellationToken.None);
            if (result.MessageType == WebSocketMessageType.Close && socket.State == WebSocketState.CloseReceived)
            {
                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Closing", CancellationToken.None);
            }
        }
    }
    catch (WebSocketException)
    {
    }
    finally
    {
        clients.TryRemove(socket, out _);
    }
});

// Body: {"eventType": ..., "eventData": {...}}; sent as {"deviceKey", "data": body} to every client.
// deviceKey is the query's deviceKey, else this device's <ip>:<port>. Answers {"sent": clients reached}.
app.MapPost("/api/v1/xcenter/events", async (HttpContext context, JsonObject body) =>
{
    string deviceKey = context.Request.Query["deviceKey"].FirstOrDefault()
        ?? context.Connection.LocalIpAddress + ":" + context.Connection.LocalPort;
    var message = new JsonObject { ["deviceKey"] = deviceKey, ["data"] = body };
    byte[] bytes = Encoding.UTF8.GetBytes(message.ToJsonString());
    int sent = 0;
    foreach (var client in clients)
    {
        await client.Value.WaitAsync();
        try
        {
            await client.Key.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None);
            sent++;
        }
        catch (WebSocketException)
        {
        }
        finally
        {
            client.Value.Release();
        }
    }

    return Results.Json(new { sent });
});

// Closes every client's socket from the device side. Answers {"closed": count}.
app.MapPost("/api/v1/xcenter/close", async () =>
{
    int closed = 0;
    foreach (var client in clients)
    {
        await client.Value.WaitAsync();
        try
        {
            await client.Key.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "Device closed", CancellationToken.None);
            closed++;
        }
        catch (WebSocketException)
        {
        }
        finally
        {
            client.Value.Release();
        }
    }

    return Results.Json(new { closed });
});

app.Run();
