/*
 * Defines fixed identifiers for report definition types, one static readonly Guid per type, parsed
 * from its literal once during type initialization. The class only stores the values. It has no
 * list, lookup or mapping, so code that picks a report type must compare against these fields one
 * by one. Most literals are lower-case hex and one is upper-case; Guid parsing treats both alike,
 * so equality checks are unaffected.
 */
namespace Pelbefen.Shared;

using System;

public static class SystemReportDefinitionTypeCode
{
    public static readonly Guid UserDefined = new Guid("32542464-0e48-4bce-9242-8ab48ba0d65b");

    public static readonly Guid IssuesOpenClose = new Guid("42b75f01-a63d-47f1-83fd-adfaf11b17ad");

    public static readonly Guid IssuesRenewals = new Guid("4d74de5a-4231-4136-9190-a1f63fa239e7");

    public static readonly Guid IssueSLAExpired = new Guid("2ff94399-5ad9-431a-83fa-73405f2ca543");

    public static readonly Guid IssueSLAAverageTime = new Guid("d33cb7f9-9e14-49cb-9250-b92fa3eadfb8");

    public static readonly Guid IssueSLAPercentage = new Guid("da405c07-a6e2-484b-9b07-8e74b14d68db");

    /// <summary>
    /// Marked Obsolete with a message, so each reference to it is flagged as a warning at build
    /// time; the field still holds a valid value and compares as before.
    /// </summary>
    [Obsolete("This report type is hidden")] public static readonly Guid IssueWorkTime = new Guid("7e034575-a063-4a81-8c9b-58aa2c702ee4");

    public static readonly Guid IssueWorkTimeGrouped = new Guid("41c88b83-ed62-4b19-a6a1-345179add671");

    /// <summary>
    /// IssueWorkTimeGrouped and IssueWorkTimeGroupedByPerson are separate types with distinct
    /// values, not variants chosen by a parameter.
    /// </summary>
    public static readonly Guid IssueWorkTimeGroupedByPerson = new Guid("ce8a6a33-8fce-46ce-a7be-65aff64ddb35");
    
    public static readonly Guid IssuesOpenCloseSLAExpired = new Guid("3dec557a-7ed8-475a-91f3-338c4b518675");

    public static readonly Guid AssetDuplicate = new Guid("0d33e8c2-011a-4230-b3d3-4c9db4a619ff");

    public static readonly Guid MTTF = new Guid("f8237ca5-1075-42e8-af79-f7b4146015b0");

    public static readonly Guid MTBF = new Guid("0adcffc0-bb78-43a1-a0e2-bb50b6dfcd6e");

    public static readonly Guid MTTR = new Guid("dfacc601-8933-406c-846d-80bb4b86a427");

    public static readonly Guid IssueSummarySLA = new Guid("b26ced75-82a3-4dcf-961a-70234a488e9b");

    public static readonly Guid BrivolixIssueMonthlyReportSummary = new Guid("b0794a2e-d6a5-448c-869d-ba4259cc1c4d");

    public static readonly Guid BrivolixIssueCategorySummary = new Guid("cf911d86-ce8c-4e36-baf2-929d828905bb");

    public static readonly Guid BrivolixIssueCRCategorySummary = new Guid("ad8862da-df55-46c2-9989-81ae196d5a3c");

    public static readonly Guid SoltevoAssigneePersonIssueOpenClose = new Guid("8faca382-489c-4d94-8fbe-bababd07833f");

    public static readonly Guid AssigneePersonIncidentRequestSummary = new Guid("d7248366-d39b-4c7a-b1f3-8ba9fa60ba09");

    public static readonly Guid IssueQuestionnaireFilledRelatedToNotFilled = new Guid("1f53020c-371b-4972-be67-9e98acf82f7f");

    public static readonly Guid IssueQuestionnaireValue = new Guid("9b24d115-e691-4be0-a7d1-0b5301e50983");

    public static readonly Guid DocumentLanveNoSummary = new Guid("af3435bc-dadd-46fb-bd74-a20af31eb98c");

    public static readonly Guid DORLARIAService = new Guid("38382fb3-1ea7-476e-b855-4b74f4b246e7");

    public static readonly Guid TALBEDEXSlaResolution = new Guid("b24596be-a685-430a-9149-b4781d42dd83");

    public static readonly Guid WorkTimeGroupedPerPersonPerWorkType = new Guid("25d6a6ae-0360-4320-a952-93d6b3fa66de");
    
    /// <summary>
    /// Written in upper-case hex, unlike its neighbours; a Guid built from either case is equal, so
    /// the casing has no effect on comparisons.
    /// </summary>
    public static readonly Guid IssueWorkTypeWorkTimeSummary = new Guid("F5C4F019-0FD0-4A08-844C-9A522CB6A74D");

    public static readonly Guid IssueSLAAnalysis = new Guid("38be3ee3-2e9c-4d9e-90ae-05c319d69018");

    public static readonly Guid IssueDailyCloseAvg = new Guid("4af92284-7a53-4e78-b521-aec9701146c8");

    public static readonly Guid CiCurrencyAttributeChange = new Guid("ce270cf0-77f3-4a95-928b-793ee2c9d5b5");
}
