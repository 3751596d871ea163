using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Core;

/// <summary>
/// Represents a Project entity.
/// </summary>
public class Project : BaseModel
{
    /// <summary>
    /// Represents a Project entity.
    /// </summary>
    public Project()
    {
        // A new Id is assigned on every construction. Materialising from storage then overwrites
        // it with the stored Id.
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Gets or sets the Project name.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Gets or sets the Project description.
    /// </summary>
    public string Description { get; set; }
}
