namespace Pelbefen.DataAccess.Entities.Models.Tags;

/// <summary>
/// Row of the Tags table; its properties follow the domain entity it is mapped to and the columns its migrations add.
/// </summary>
public class TagEF : HorizonEntityBase
{
    public string Title { get; set; }
    public string Color { get; set; }
}
