/*
 * ASP.NET Core middleware that relays a WebSocket connection to a fixed TCP host and port.
 * Requests that are not WebSocket requests go to the next middleware unchanged. After the socket
 * is accepted and TCP is connected, two tasks copy bytes in opposite directions and share one
 * cancellation source. The first task to finish triggers cancellation of the other, and then the
 * WebSocket is closed if it is still open.
 */
using System.Net.Sockets;
using System.Net.WebSockets;

namespace Pelbefen.Web.Console.Helpers.Websockify;

/// <summary>
/// Bridges a browser WebSocket (the noVNC client) to a TCP endpoint (the VNC server given to the
/// middleware): bytes are passed both ways until either side closes.
/// </summary>
public class WebsockifyMiddleware
{
    private readonly RequestDelegate next;
    private readonly string host;
    private readonly int port;

    public WebsockifyMiddleware(RequestDelegate next, string host, int port)
    {
        this.next = next;
        this.host = host;
        this.port = port;
    }

    public async Task Invoke(HttpContext context)
    {
        if (!context.WebSockets.IsWebSocketRequest)
        {
            await this.next(context);
            return;
        }

        var requested = context.WebSockets.WebSocketRequestedProtocols;
        // The "binary" subprotocol is selected only when the client requested it; otherwise no
        // subprotocol is chosen.
        using var socket = await context.WebSockets.AcceptWebSocketAsync(requested.Contains("binary") ? "binary" : null);
        using var tcp = new TcpClient();
        await tcp.ConnectAsync(this.host, this.port, context.RequestAborted);
        using var stream = tcp.GetStream();
        // Linked to RequestAborted so a client disconnect stops both loops. The Cancel in the
        // finally block stops whichever loop is still running.
        using var cts = CancellationTokenSource.CreateLinkedTokenSource(context.RequestAborted);

        var toTcp = Task.Run(async () =>
        {
            var buffer = new byte[64 * 1024];
            while (!cts.Token.IsCancellationRequested)
            {
                var result = await socket.ReceiveAsync(buffer, cts.Token);
                // A Close frame ends relaying toward TCP. Each received chunk of up to 64 KB is
                // written as is, so WebSocket message boundaries are not kept.
                if (result.MessageType == WebSocketMessageType.Close) break;
                await stream.WriteAsync(buffer.AsMemory(0, result.Count), cts.Token);
            }
        });
        var toSocket = Task.Run(async () =>
        {
            var buffer = new byte[64 * 1024];
            while (!cts.Token.IsCancellationRequested)
            {
                var read = await stream.ReadAsync(buffer, cts.Token);
                // A zero-byte read means the TCP peer closed its side.
                if (read == 0) break;
                await socket.SendAsync(buffer.AsMemory(0, read), WebSocketMessageType.Binary, true, cts.Token);
            }
        });

        try
        {
            await Task.WhenAny(toTcp, toSocket);
        }
        finally
        {
            cts.Cancel();
            if (socket.State == WebSocketState.Open)
            {
                await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
            }
        }
    }
}
