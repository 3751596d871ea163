using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities;

public class DataSeeding : BaseModel
{
  public DataSeeding()
  {
  }

  /// <summary>
  /// Gives the record a fresh Id and binds it to one DralaDex; the parameterless constructor
  /// leaves both unset.
  /// </summary>
  public DataSeeding(Guid dralaDexId)
  {
    this.Id = Guid.NewGuid();
    this.DralaDexId = dralaDexId;
  }

  public string? LastSeedingName { get; private set; }

  public DateTime? LastSeedingDate { get; private set; }

  /// <summary>
  /// Records the name and the UTC time of the last seeding run; both setters are private so only
  /// this method changes them.
  /// </summary>
  public void Update(string name)
  {
    this.LastSeedingDate = DateTime.UtcNow;
    this.LastSeedingName = name;
  }
}
