using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.UIViewDataFilter;

/// <summary>
/// A data filter of a view: Key names the filter type (e.g. AssetDataFilter), Value holds it
/// serialized.
/// </summary>
public class UIViewDataFilterDto : BaseDto
{
    public Guid Id { get; set; }
    public string Key { get; set; }
    public string Value { get; set; }
    public Guid UIViewDefinitionId { get; set; }
    public Guid DralaDexId { get; set; }
}
