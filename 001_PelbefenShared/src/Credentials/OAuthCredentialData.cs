namespace Pelbefen.Shared.Credentials;
/// <summary>
/// OAuth client settings of a Google credential, with the token last acquired for it (JSON).
/// </summary>
public class GoogleOAuthCredentialData : CredentialData {
    public string? RedirectUrl { get; set; }
    public string? AuthScopes { get; set; }
    public string? ClientId { get; set; }
    public string? ClientSecret { get; set; }
    public string? AuthToken { get; set; }
}

/// <summary>
/// OAuth client settings of a Microsoft (Entra ID) credential, with the token last acquired for it (JSON).
/// </summary>
public class MicrosoftOAuthCredentialData : CredentialData {
    public string? RedirectUrl { get; set; }
    public string? AuthScopes { get; set; }
    public string? ClientId { get; set; }
    public string? TenantId { get; set; }
    public string? ClientSecret { get; set; }
    public string? AuthToken { get; set; }
}
