/*
 * Request to send chat text within a conversation, with optional author and recipient strings.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteChatMessageRequestDto
{
    public Guid ConversationId { get; set; }
    public string Text { get; set; }
    public string? RequestAuthor { get; set; }
    public string? Recipient { get; set; }
}
