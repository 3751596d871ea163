/*
 * Holds, as plain settable properties, the two arguments of a date-difference condition: the left
 * one describes two operands, each by field name, attribute id or a current-time flag, and the
 * right one a threshold and a time unit.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.RuleCondition;

public class DateDifferenceLeftArgumentConditionParams
{
    public string? LeftSubstractionFieldName { get; set; }

    public Guid? LeftSubstractionAttributeId { get; set; }

    public bool LeftSubstractionAttributeDateTimeNow { get; set; }

    public string? RightSubstractionFieldName { get; set; }
    public Guid? RightSubstractionAttributeId { get; set; }
    public bool RightSubstractionAttributeDateTimeNow { get; set; }
}

public class DateDifferenceRightArgumentConditionParams
{
    public int ThresholdValue { get; set; }
    public string? TimeUnit { get; set; }
}
