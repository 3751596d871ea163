using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models.Credentials;

/// <summary>
/// A soft-deletable row with a name and a description.
/// </summary>
public abstract class EntityWithBasicInfo : SoftDeleteEntity
{
    [StringLength(255)]
    public String Name { get; set; }

    public String? Description { get; set; }
}
