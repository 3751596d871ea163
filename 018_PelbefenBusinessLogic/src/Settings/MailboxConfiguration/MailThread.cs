/*
 * Pairs a MIME message with the Ids of its parent messages; the root Id is the last entry, or null
 * when the list is empty.
 */
using MimeKit;

namespace Pelbefen.BusinessLogic.Settings.MailboxConfiguration
{
  public class MailThread
  {
    public MailThread(MimeMessage message, List<string> parentMessageIds)
    {
      this.Message = message;
      this.ParentMessageIds = parentMessageIds;
    }

    public MimeMessage Message { get; set; }
    public List<string> ParentMessageIds { get; set; }
    public string RootMessageId => this.ParentMessageIds.LastOrDefault();
  }
}
