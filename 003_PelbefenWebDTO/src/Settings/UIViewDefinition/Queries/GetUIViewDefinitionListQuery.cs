using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;

/// <summary>
/// Views of a view code (or of all codes), for the caller or as default templates.
/// </summary>
public class GetUIViewDefinitionListQuery : BaseListQuery
{
    public string? ViewCode { get; set; }
    public Guid? DefaultCode { get; set; }
    public bool DeafultTemplate { get; set; }
    public bool AllViewCodes { get; set; }
    public bool WithouthAssetCITypeView { get; set; }
    public bool WithouthDocumentTypeView { get; set; }
    public bool WithouthCITypeView { get; set; }
}
