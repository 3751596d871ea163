namespace Pelbefen.Shared;

/// <summary>
/// Purpose of a one-time security token.
/// </summary>
public enum SecurityTokenType
{
    IssueApproval = 0,
    AnonymousIssueApproval = 1,
    MobileQrCode = 2,
    MDMSetup = 3,
}
