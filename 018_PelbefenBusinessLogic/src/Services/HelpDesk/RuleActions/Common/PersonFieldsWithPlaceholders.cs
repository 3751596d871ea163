/*
 * Groups the To, Subject and Contents text fields of a message.
 */
namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

public class PersonFieldsWithPlaceholders {
    public string? To { get; set; }
    public string? Subject { get; set; }
    public string? Contents { get; set; }
}
