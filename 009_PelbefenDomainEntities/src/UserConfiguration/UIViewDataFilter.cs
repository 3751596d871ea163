using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.UserConfiguration;

/// <summary>
/// One stored data filter of a list view.
/// </summary>
public class UIViewDataFilter : BaseModel
{
    public string Key { get; set; }
    public string Value { get; set; }
    public Guid UIViewDefinitionId { get; set; }
}
