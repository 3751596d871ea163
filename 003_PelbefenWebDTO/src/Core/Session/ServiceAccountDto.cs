/*
 * Four service-account shapes: registration (external id, name and secret), login (external id and
 * secret), the account view with its status and creation time, and the session token with its
 * expiry. The times are named as UTC but are plain DateTime values, so nothing enforces their
 * kind.
 */
using Pelbefen.Shared;
using System;

namespace Pelbefen.Web.DTO.Core.Session;

public class RegisterServiceAccountDto
{
    public Guid ExternalId { get; set; }
    
    public string Name { get; set; }
    
    public string Secret { get; set; }
}


public class ServiceAccountLoginDto
{
    public Guid ExternalId { get; set; }
    
    public string Secret { get; set; }
}


public class ServiceAccountDto
{
    public Guid ExternalId { get; set; }
    
    public string Name { get; set; }
    
    public ServiceAccountStatus Status { get; set; }

    public DateTime CreatedAtUtc { get; set; }
}


public class ServiceAccountSessionDto
{
    public string AuthenticationToken { get; set; }
    
    public DateTime ExpiresAtUtc { get; set; }
}
