/*
 * Holds a tag's name, category and description, copied from its DTO or left unset by the
 * parameterless constructor.
 */
using Pelbefen.Web.DTO.Virtualization;

namespace Pelbefen.Web.Console.Models.Virtualization;

public class VTagValueVM
{
    public VTagValueVM()
    {
    }

    public VTagValueVM(VTagValueDto dto)
    {
        Name = dto.Name;
        Category = dto.Category;
        Description = dto.Description;
    }

    public string Name { get; set; }
    public string Category { get; set; }
    public string Description { get; set; }
}
