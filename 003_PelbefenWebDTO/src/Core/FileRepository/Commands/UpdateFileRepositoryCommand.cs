/*
 * Updates a repository's name, configuration string and default flag, but not its type.
 */
namespace Pelbefen.Web.DTO.Core.FileRepository.Commands;

public class UpdateFileRepositoryCommand : UpdateCommand
{
    public string? Name { get; set; }

    public string? Configuration { get; set; }

    public bool Default { get; set; }
}
