namespace Pelbefen.Web.Console.Helpers;

/// <summary>
/// Key postfixes under which a data filter keeps its state (the same names the filters are given
/// elsewhere, e.g. UIItemTemplatesController, ReportsController).
/// </summary>
public static class ClaimsForFiltrationConst
{
    public const string FilterIssue = "FilterIssue";
    public const string FilterAssetManagement = "FilterAssetManagement";
}
