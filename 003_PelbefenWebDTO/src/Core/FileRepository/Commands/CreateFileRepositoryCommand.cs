/*
 * Create command for a file repository, adding nothing to CreateCommand.
 */
namespace Pelbefen.Web.DTO.Core.FileRepository.Commands;

public class CreateFileRepositoryCommand : CreateCommand
{
}
