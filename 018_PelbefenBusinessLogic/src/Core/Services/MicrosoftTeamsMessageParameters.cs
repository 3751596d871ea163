/*
 * Carries the inputs for queuing a Microsoft Teams message: credential, recipients, body, HTML
 * flag and optional inline files.
 */
namespace Pelbefen.BusinessLogic.Core.Services;

public class MicrosoftTeamsMessageParameters
{
    public Guid CredentialId { get; set; }
    public List<string> Recipients { get; set; }
    public string Message { get; set; }
    public bool IsHtml { get; set; }
    public List<Guid>? InlineFileResourceIds { get; set; }
}
