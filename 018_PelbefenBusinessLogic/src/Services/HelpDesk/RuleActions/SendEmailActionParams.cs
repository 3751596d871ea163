/*
 * Settings for an email rule action: recipient and excluded address lists, subject and body with
 * their translations, grouping and attachment options, and optional issue and report references.
 */
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class SendEmailActionParams
{
    public string To { get; set; }
    public string CC { get; set; }
    public string ExcludedEmailAdressess { get; set; }
    public string Subject { get; set; }
    public Translation SubjectTranslationsDecoded { get; set; }
    public string Contents { get; set; }
    public Translation ContentsTranslationsDecoded { get; set; }
    public bool IsGrouped { get; set; }
    public bool PreferSingleMailWithMultipleRecipients { get; set; }
    public IssueAttachmentType IncludeAttachments { get; set; }
    public string AttachmentsFileNameMask { get; set; }
    public bool IsQueuable { get; set; }
    public List<Guid> IssueIds { get; set; }
    public bool AutoSubmitted { get; set; }
    public Guid? ReportDefinitionId { get; set; }
}
