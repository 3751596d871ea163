namespace Pelbefen.Shared.Credentials;

/// <summary>
/// Settings of an OpenID Connect identity provider used for signing in.
/// </summary>
public class OpenIdConnectCredentialData : CredentialData {
    public string? Authority { get; set; }

    public string? ClientId { get; set; }

    public string? ClientSecret { get; set; }

    public string? RedirectUrl { get; set; }

    /// <summary>
    /// Space-separated scopes requested at sign-in, e.g. "openid email profile".
    /// </summary>
    public string? AuthScopes { get; set; }

    /// <summary>
    /// Claim whose value is taken as the user name, e.g. "email".
    /// </summary>
    public string? UserNameClaimType { get; set; }
}
