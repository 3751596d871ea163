namespace Pelbefen.DataAccess.Entities.Models.Licenses;

/// <summary>
/// Row of the SoftwareProduct table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class SoftwareProductEF : HorizonEntityBase
{
    public string Name { get; set; }
    public Guid? UniqueId { get; set; }
}
