/*
 * Update command that carries a file resource's new content as raw bytes.
 */
namespace Pelbefen.Web.DTO.Core.FileResource.Commands;

public class EditFileResourceContentCommand : UpdateCommand
{
    public byte[] Content { get; set; }
}
