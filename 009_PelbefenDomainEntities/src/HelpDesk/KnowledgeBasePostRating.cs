/*
 * Links one user identity to one post with an optional numeric Rate and an optional like flag. A
 * row may carry either value, both or neither.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class KnowledgeBasePostRating : BaseModel
	{
		public Guid? UserIdentityId { get; set; }
		public UserIdentity UserIdentity { get; set; }
		public Guid? KnowledgeBasePostId { get; set; }
		public KnowledgeBasePost KnowledgeBasePost { get; set; }
		public double? Rate { get; set; }
		public bool? IsLiked { get; set; }
	}
}
