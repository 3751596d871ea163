namespace Pelbefen.Shared;

/// <summary>
/// State of a service account.
/// </summary>
public enum ServiceAccountStatus
{
    Pending = 0,
    Approved = 1,
    Active = 2,
    Revoked = 3,
}
