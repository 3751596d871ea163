/*
 * Pairs an optional file name with content held as a string, not bytes.
 */
namespace Pelbefen.Web.DTO.Core.FileResource;

public class FileResourceToCreateDto
{
    public string? Name { get; set; }

    public string? Content { get; set; }
}
