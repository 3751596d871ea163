/*
 * Modal content that links a knowledge base post to a knowledge base and a category. It calls the
 * base's parameterless constructor, so no view path is given.
 */
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePostRelation
{
    public class KnowledgeBasePostRelationVM : ModalContentVM
    {
        public Guid Id { set; get; }
        public Guid? KnowledgeBasePostId { set; get; }

        public Guid? KnowledgeBaseId { set; get; }
        public Guid? KnowledgeBaseCategoryId { set; get; }

        public KnowledgeBasePostRelationVM() : base()
        {
            
        }
    }
}
