using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.UserConfiguration;

/// <summary>
/// One key/value setting of a list view.
/// </summary>
public class UIConfiguration : BaseModel
{
    public string Key { get; set; }
    public string Value { get; set; }
    public Guid? UIViewDefinitionId { get; set; }
}
