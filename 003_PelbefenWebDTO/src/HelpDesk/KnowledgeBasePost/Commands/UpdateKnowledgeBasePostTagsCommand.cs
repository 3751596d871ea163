/*
 * Update command that carries a nullable list of tag ids for a post.
 */
namespace Pelbefen.Web.DTO.HelpDesk.KnowledgeBasePost.Commands
{
    using System.Collections.Generic;

    using Pelbefen.Web.DTO.Common.Commands;

    public class UpdateKnowledgeBasePostTagsCommand : UpdateCommand
    {
        public List<Guid>? TagIds { get; set; }
    }
}
