namespace Pelbefen.Shared.Dashboards.Widgets;

/// <summary>
/// Panel shown by a document details widget; stored as a number in the widget parameters JSON.
/// Web.Console finds the partial view by the member name.
/// </summary>
public enum DocumentPanelType
{
    GeneralParameters = 0,
    Attachments = 1,
    Documents = 2,
    People = 3,
    Organizations = 4,
    CostCenters = 5,
    Attributes = 6,
    History = 7,
    Summary = 8,
    DocumentBlockView = 9,
    DocumentMiniBlocksListView = 10,
    FileAttachmentMiniBlocksListView = 11,
    PersonsBlockView = 12,
    OrganizationMiniBlocksListView = 13,
    CostCenterMiniBlocksListView = 14,
    HistoryBlockView = 15,
}
