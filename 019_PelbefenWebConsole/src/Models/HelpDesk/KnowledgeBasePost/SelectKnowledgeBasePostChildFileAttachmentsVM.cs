/*
 * Attachment selector for the child files of a knowledge base post. The id constructor passes the
 * document child-attachment view, the "Issues" string and dralaDexId to the base selector.
 * KnowledgeBasePostId records which post the files belong to.
 */
using Pelbefen.Web.Console.Models.Others;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost
{
    public class SelectKnowledgeBasePostChildFileAttachmentsVM: SelectAttachmentsVM
    {
        public SelectKnowledgeBasePostChildFileAttachmentsVM(): base()
        {
        }

        public SelectKnowledgeBasePostChildFileAttachmentsVM(Guid dralaDexId) : base("KnowledgeBasePosts/SelectDocumentChildFileAttachmentsView", "Issues", dralaDexId)
        {
        }
        public Guid KnowledgeBasePostId { get; set; }
    }
}
