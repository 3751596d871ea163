/*
 * Lists report types by fixed number, each with an EnumMember text that serializers honouring it
 * write instead of the name. Custom (-1) and UserDefined (0) both use an empty string, so only
 * their numbers tell them apart. Every other member's text equals its identifier, and values 1 to
 * 22 follow without gaps.
 */
using System.Runtime.Serialization;

namespace Pelbefen.Shared.Reports
{
    public enum ReportTypeEnum
    {
        /// <summary>
        /// Custom is -1, below the zero default, so a field that is never set reads as UserDefined.
        /// </summary>
        [EnumMember(Value = "")] Custom = -1,
        [EnumMember(Value = "")] UserDefined = 0,
        [EnumMember(Value = "IssuesOpenClose")] IssuesOpenClose = 1,
        [EnumMember(Value = "IssuesRenewals")] IssuesRenewals = 2,
        [EnumMember(Value = "IssueSLAExpired")] IssueSLAExpired = 3,
        [EnumMember(Value = "IssueSLAAverageTime")] IssueSLAAverageTime = 4,
        [EnumMember(Value = "IssueSLAPercentage")] IssueSLAPercentage = 5,
        [EnumMember(Value = "IssueWorkTime")] IssueWorkTime = 6,
        [EnumMember(Value = "IssueWorkTimeGrouped")] IssueWorkTimeGrouped = 7,
        [EnumMember(Value = "IssueWorkTimeGroupedByPersonInTime")] IssueWorkTimeGroupedByPersonInTime = 8,
        [EnumMember(Value = "IssuesOpenCloseSLAExpired")] IssuesOpenCloseSLAExpired = 9,
        [EnumMember(Value = "AssetDuplicate")] AssetDuplicate = 10,
        [EnumMember(Value = "MTTF")] MTTF = 11,
        [EnumMember(Value = "MTBF")] MTBF = 12,
        [EnumMember(Value = "MTTR")] MTTR = 13,
        [EnumMember(Value = "IssueSummarySLA") ]IssueSummarySLA = 14,
        [EnumMember(Value = "AssigneePersonIncidentRequestSummary")] AssigneePersonIncidentRequestSummary = 15,
        [EnumMember(Value = "IssueQuestionnaireFilledRelatedToNotFilled")] IssueQuestionnaireFilledRelatedToNotFilled = 16,
        [EnumMember(Value = "IssueQuestionnaireValue")] IssueQuestionnaireValue = 17,
        [EnumMember(Value = "WorkTimeGroupedPerPersonPerWorkType")] WorkTimeGroupedPerPersonPerWorkType = 18,
        [EnumMember(Value = "CiCurrencyAttributeChange")] CiCurrencyAttributeChange = 19,
        [EnumMember(Value = "PivotCounterOfAttributeValue")] PivotCounterOfAttributeValue = 20,
        [EnumMember(Value = "PivotCounterOfAttributeValueChanged")] PivotCounterOfAttributeValueChanged = 21,
        /// <summary>
        /// PivotValueChangesPerDayGrid holds the top value, 22.
        /// </summary>
        [EnumMember(Value = "PivotValueChangesPerDayGrid")] PivotValueChangesPerDayGrid = 22

    }
}
