/*
 * Represents a client record that starts enabled. CreateDefault builds one through that
 * constructor with a new Id, a fixed name and an empty description.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using System;

namespace Pelbefen.Domain.Entities
{
  public class DralaDex : BaseModel
  {
    public DralaDex()
    {
      this.IsEnabled = true;
    }

    public string Name { get; set; } = null!;
    public string? Description { get; set; }
    public bool IsEnabled { get; set; }
    public static DralaDex CreateDefault()
    {
      return new DralaDex()
      {
        Id = Guid.NewGuid(),
        Name = "Default Client",
        Description = string.Empty,
      };
    }
  }
}
