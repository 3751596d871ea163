using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.Reports;

/// <summary>
/// System type codes (IssueType.SystemTypeCode) of the two issue types that the Brivolix
/// change-request category report counts. A change request is the suite's Change issue type; IFC
/// has no system issue type of its own, so its code is this fixed id, which an installation gives
/// to its IFC issue type.
/// </summary>
public static class OpenXIssueTypeCode
{
    public static readonly Guid IFC = Guid.Parse("2029B913-84B3-46B7-864A-5E13FEBC84D2");
    public static readonly Guid ChangeRequest = IssueTypeCode.Change;
}
