/*
 * Holds the settings for sending a document by e-mail: recipient, subject, body and two delivery
 * flags.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class SendDocumentEmailActionParams
{
    public string? To { get; set; }
    public string? Subject { get; set; }
    public string? Contents { get; set; }
    public bool IsGrouped { get; set; }
    public bool PreferSingleMailWithMultipleRecipients { get; set; }
}
