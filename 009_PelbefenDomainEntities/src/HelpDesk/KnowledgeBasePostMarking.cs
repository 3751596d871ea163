/*
 * Records that a user marked a knowledge base post, with an integer MarkType and a creation date.
 * The meaning of each MarkType value is not defined here.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class KnowledgeBasePostMarking : BaseModel
	{
        public Guid? UserIdentityId { get; set; }        
        public Guid? KnowledgeBasePostId { get; set; }        
        public int MarkType { get; set; }        
        public DateTime? CreatedDate { get; set; }
        public UserIdentity UserIdentity { get; set; }
        public KnowledgeBasePost KnowledgeBasePost { get; set; }
    }
}
