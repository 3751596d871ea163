/*
 * Holds a named record with a description and an enabled flag; it has no logic.
 */
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models;

public class DralaDexEF : EntityBase
{
    public DralaDexEF()
    {

    }

    public string Name { get; set; }
    public string Description { get; set; }
    public bool IsEnabled { get; set; }
}
