/*
 * One piece of file content, carried as raw bytes during a transfer.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteFileManagerFileChunkDto
{
    public byte[] Content { get; set; }
}
