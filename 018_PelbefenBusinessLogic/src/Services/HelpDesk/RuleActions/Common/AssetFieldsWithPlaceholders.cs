/*
 * Holds an asset's recipient, subject, contents and which attachments to include.
 */
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

public class AssetFieldsWithPlaceholders
{
    public string To { get; set; }
    public string Subject { get; set; }
    public string Contents { get; set; }
    public AssetAttachmentType IncludeAttachments { get; set; }
}
