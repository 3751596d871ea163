namespace Pelbefen.Shared;

/// <summary>
/// Security of an SMTP connection; numbers match MailKit's SecureSocketOptions.
/// </summary>
public enum SmtpSecurityOption
{
    None = 0,
    Auto = 1,
    SslOnConnect = 2,
    StartTls = 3,
    StartTlsWhenAvailable = 4,

    // Other names callers use for the same values.
    Automatic = Auto,
    StartTlsWhenAvalaible = StartTlsWhenAvailable,
}
