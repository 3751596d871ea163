namespace Pelbefen.Shared.Helpdesk;

/// <summary>
/// Where an issue attachment came from.
/// </summary>
public enum IssueAttachmentSource
{
    Manual = 0,
    Portal = 1,
    CommentAttachment = 2,
    InternalCommentAttachment = 3,
}
