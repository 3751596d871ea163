namespace Pelbefen.DataAccess.Entities.Models;

/// <summary>
/// A tenant-owned row with a Guid Id of its own.
/// </summary>
public interface IHorizonEntityBase : IEntityBase, IHorizonBase
{
}
