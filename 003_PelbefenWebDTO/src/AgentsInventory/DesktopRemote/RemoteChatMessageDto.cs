/*
 * Chat message within a conversation; SentAt defaults to the UTC time at which the object is
 * constructed.
 */
namespace Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

public class RemoteChatMessageDto
{
    public Guid ConversationId { get; set; }
    public string Text { get; set; }
    public string? AuthorName { get; set; }
    public DateTime SentAt { get; set; } = DateTime.UtcNow;
}
