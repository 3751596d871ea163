/*
 * Describes a file repository by name, default flag and FileRepositoryType, with Configuration
 * kept as a string this class does not parse.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Core.FileRepository;

public class FileRepositoryDto : BaseDto
{
    public Guid Id { get; set; }

    public string? Name { get; set; }

    public string? Configuration { get; set; }

    public bool Default { get; set; }

    public FileRepositoryType Type { get; set; }
}
