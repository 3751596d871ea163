namespace Pelbefen.DataAccess.Entities.Models; 

public interface IHorizonBase
{
    /// <summary>
    /// By EF Core naming convention, this is the foreign key for DralaDex, so renaming only
    /// one breaks the pairing.
    /// </summary>
    public Guid DralaDexId { get; set; }
    public DralaDexEF DralaDex { get; set; }
}
