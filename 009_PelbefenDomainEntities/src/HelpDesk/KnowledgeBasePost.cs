/*
 * Represents a knowledge base post: a translated title, summary and body beside legacy string
 * copies, author links, lifecycle dates, and placement in a base and category. It also carries
 * counters for solutions, ratings, views, likes and dislikes. RatingAverage and the counters are
 * plain stored values that nothing here derives from rating or marking rows.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class KnowledgeBasePost : BaseModel
	{        
        public Guid? ParentId { get; set; }
        public Guid? AuthorId { get; set; }
        public Guid? LastAuthorId { get; set; }        
        public string Version { get; set; }        
        public string TitleOld { get; set; }
        public Translation Title { get; set; }
        public Guid? TitleId { get; set; }        
        public string SummaryOld { get; set; }
        public Translation Summary { get; set; }
        public Guid? SummaryId { get; set; }        
        public string BodyOld { get; set; }
        public Translation Body { get; set; }
        public Guid? BodyId { get; set; }        
        public string Number { get; set; }        
        public bool System { get; set; }
        /// <summary>
        /// Status and PostStatus are independent properties with nothing here linking them, so code
        /// that changes one must decide whether to change the other.
        /// </summary>
        public EKnowledgeBasePostStatus? Status { get; set; }
        public KnowledgeBasePostStatus PostStatus { get; set; }        
        public Guid? PostStatusId { get; set; }        
        public DateTime? CreatedDate { get; set; }        
        public DateTime? UpdatedDate { get; set; }        
        public DateTime? PublishDate { get; set; }        
        public DateTime? ExpirationDate { get; set; }        
        public DateTime? ArchiveDate { get; set; }        
        public DateTime? DeletedDate { get; set; }        
        public KnowledgeBasePostType Type { get; set; }
        public  Person Author { get; set; }
        public  Person LastAuthor { get; set; }
		public int SolutionCount { get; set; }
		public Guid? KnowledgeBaseId { get; set; }        
        public Guid? KnowledgeBaseCategoryId { get; set; }		
        public double RatingAverage { get; set; }        
        public int RatingCount { get; set; }        
        public int ViewsCount { get; set; }        
        public int LikeCount { get; set; }        
        public int DislikeCount { get; set; }        
        public DateTime? LastReviewDate { get; set; }        
        public DateTime? NextReviewDate { get; set; }

        /// <summary>
        /// Both collections start as empty lists rather than null, so a new post can be added to
        /// without a null check.
        /// </summary>
        public List<KnowledgeBasePostUserConditionalGroup> EligibleUserConditionalGroups { get; set; } = new();
		public List<KnowledgeBasePostTag> Tags { get; set; } = new();
	}
}
