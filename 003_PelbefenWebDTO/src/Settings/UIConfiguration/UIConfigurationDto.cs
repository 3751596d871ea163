using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.UIConfiguration;

/// <summary>
/// One setting of a view, as a key and its (JSON) value.
/// </summary>
public class UIConfigurationDto : BaseDto
{
    public Guid Id { get; set; }
    public string Key { get; set; }
    public string Value { get; set; }
    public Guid? UIViewDefinitionId { get; set; }
    public Guid DralaDexId { get; set; }
}
