/*
 * Left and right arguments of a date-attribute condition: a field name with an optional attribute
 * id on the left, and an optional specified date on the right.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;

public class DateTimeAttributesLeftArgumentConditionParams
{
    public string LeftSubstractionFieldName { get; set; } = null!;
    public Guid? LeftSubstractionAttributeId { get; set; }
}

public class DateTimeAttributesRightArgumentConditionParams
{
    public DateTime? SpecifiedValue { get; set; }
}
