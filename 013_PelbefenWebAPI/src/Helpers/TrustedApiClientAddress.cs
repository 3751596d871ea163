/*
 * Decides whether a request's peer address is on the API client whitelist. ConfigureEndpoint adds
 * Kestrel connection middleware that records each connection's local and remote endpoints as an
 * IConnectionEndPointFeature; GetConnectionAddress reads the remote address from that feature when
 * present, else from HttpContext.Connection, and Matches compares it with the configured entries.
 */
using Microsoft.AspNetCore.Connections;
using Microsoft.AspNetCore.Connections.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Pelbefen.Web.API.Models;
using System.Net;
using System.Net.Sockets;

namespace Pelbefen.Web.API.Helpers;

public static class TrustedApiClientAddress
{
    public static void ConfigureEndpoint(ListenOptions endpoint)
    {
        endpoint.Use(next => {
            return new ConnectionDelegate(connection => {
                connection.Features.Set<IConnectionEndPointFeature>(new ConnectionEndPointFeature() { LocalEndPoint = connection.LocalEndPoint, RemoteEndPoint = connection.RemoteEndPoint
                });
                return next(connection);
            });
        });
    }

    public static IPAddress? GetConnectionAddress(HttpContext context)
    {
        var endPointFeature = context.Features.Get<IConnectionEndPointFeature>();
        if (endPointFeature is not null)
        {
            // When the feature exists but its remote endpoint is not an IPEndPoint, null is
            // returned without falling back.
            return (endPointFeature.RemoteEndPoint as IPEndPoint)?.Address;
        }

        return context.Connection.RemoteIpAddress;
    }

    public static bool Matches(HttpContext context, AuthorizationOptions options)
    {
        var clientAddresses = options.CheckApiClientPermissionsWhiteList;
        var remoteIp = GetConnectionAddress(context);

        if (remoteIp is null || clientAddresses is null)
        {
            return false;
        }

        if (remoteIp.IsIPv4MappedToIPv6)
        {
            remoteIp = remoteIp.MapToIPv4();
        }

        if (clientAddresses.Contains("localhost", StringComparer.OrdinalIgnoreCase)
            && IPAddress.IsLoopback(remoteIp))
        {
            return true;
        }

        // Try match
        return clientAddresses.Any(value =>
        {
            // Entries that are not IP literals are not resolved to addresses and never match here.
            if (IPAddress.TryParse(value, out var ip))
            {
                var normalizedIp = ip.IsIPv4MappedToIPv6 ? ip.MapToIPv4() : ip;
                return normalizedIp.Equals(remoteIp);
            }
            return false;
        });
    }

    private sealed class ConnectionEndPointFeature : IConnectionEndPointFeature
    {
        public EndPoint LocalEndPoint { get; set; } = null!;
        public EndPoint RemoteEndPoint { get; set; } = null!;
    }
}
