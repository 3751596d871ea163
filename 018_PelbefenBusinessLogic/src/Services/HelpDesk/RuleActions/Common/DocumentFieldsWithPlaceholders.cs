namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

/// <summary>
/// Message fields whose values may contain document placeholders to be filled in before sending.
/// </summary>
public class DocumentFieldsWithPlaceholders
{
    public string To { get; set; }
    public string Subject { get; set; }
    public string Contents { get; set; }
}
