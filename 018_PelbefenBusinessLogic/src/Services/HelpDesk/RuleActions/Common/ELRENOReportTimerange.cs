namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;

/// <summary>
/// The period an ELRENO report covers (the stored TimeRange of its action params); any other
/// value counts as the current month.
/// </summary>
public enum ELRENOReportTimerange
{
    Current_Month = 0,
    Previous_Month = 1,
    Current_Quarter = 2,
    Previous_Quarter = 3
}
