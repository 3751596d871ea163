namespace Pelbefen.Shared.Credentials;
/// <summary>
/// Base type for credential settings; holds no fields itself.
/// </summary>
public class CredentialData {
}

/// <summary>
/// SAMLCredantialData
/// </summary>
public class SamlCredentialData : CredentialData {
    //Identity provider URL-Adresse
    public string? Issuer { get; set; }

    //Identity provider Single Sign On URL-Adresse
    public string? SingleSignOnDestination { get; set; }

    //Erlaubte Empfäner
    public string AllowedAudienceUris { get; set; }

    //Von der Service Provider Registrierung abhängig.
    public string AssertionConsumerServiceUrl { get; set; }

    //Validierungszertifikat.
    public string? SignatureValidationCertificateFileId { get; set; }
    /// <summary>
    /// Password for the signature validation certificate, kept beside its file id.
    /// </summary>
    public string? SignatureValidationCertificatePassword { get; set; }
}
