/*
 * One fixed Guid id marking an attachment as issue content.
 */
namespace Pelbefen.Shared
{
    public static class IssueAttachmentRelationContextCode
    {
        public static readonly Guid ContentAttachment = Guid.Parse("5D482DFB-BC29-4520-9BD3-D3031C567B53");
    }
}
