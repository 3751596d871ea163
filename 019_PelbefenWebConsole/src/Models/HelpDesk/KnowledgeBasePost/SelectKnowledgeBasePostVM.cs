/*
 * Modal form for choosing a knowledge base post for an issue, and both constructors use the same
 * view. The two-argument constructor fixes the knowledge base and the issue. Only the post choice
 * is validated as required.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost
{
    public class SelectKnowledgeBasePostVM : ModalContentVM
    {
        public Guid? KnowledgeBaseId { set; get; }
        public Guid ParentIssueId { set; get; }

		[Required(ErrorMessage = "Knowledgebase post is required!")]
		[Display(Name = "Knowledgebase post")]
		public Guid? KnowledgeBasePostId { set; get; }

		public SelectKnowledgeBasePostVM(Guid knowledgeBaseId, Guid issueId) : base("KnowledgeBasePosts/Select")
        {
            KnowledgeBaseId = knowledgeBaseId;
            ParentIssueId = issueId;
        }
        public SelectKnowledgeBasePostVM() : base("KnowledgeBasePosts/Select")
        {
            
        }
    }
}
