using Pelbefen.Web.DTO.Project;

namespace Pelbefen.Web.Console.Models.Project;

/// <summary>
/// A project in drop-down lists: id and name.
/// </summary>
public class ProjectListInlineVM
{
    public ProjectListInlineVM() { }

    public ProjectListInlineVM(ProjectListInlineDto dto)
    {
        Id = dto.Id;
        Name = dto.Name;
    }

    public Guid Id { get; set; }

    public string Name { get; set; }
}
