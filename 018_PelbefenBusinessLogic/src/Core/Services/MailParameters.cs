/*
 * Holds what is needed to compose one outgoing mail: the mailbox configuration to send through,
 * recipient lists, subject and body, message ids, extra headers, and attached or inline file
 * resource ids.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Core.Services;

public class MailParameters
{
    public Guid MailboxConfigurationId { get; set; }
    public List<string>? Recipients { get; set; }
    public List<string>? RecipientsCc { get; set; }
    public List<string>? RecipientsBcc { get; set; }
    public string? Title { get; set; }
    public string? Message { get; set; }
    public string? EmailId { get; set; }
    public string? ReplyToEmailId { get; set; }
    /// <summary>
    /// Starts as an empty dictionary, so MarkAutoSubmitted can write into it without a null check.
    /// </summary>
    public Dictionary<string, string> Headers { get; set; } = new();
    public List<Guid>? FileResourceIds { get; set; }
    public List<Guid>? InlineFileResourceIds { get; set; }

    public void MarkAutoSubmitted()
    {
        Headers["Auto-Submitted"] = "auto-generated";
    }
}
