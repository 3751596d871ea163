/*
 * Holds one optional Path string and derives from no base type.
 */
namespace Pelbefen.Web.DTO.Core.FileRepository;

public class PhysicalPathConfigurationDto
{
    public string? Path { get; set; }
}
