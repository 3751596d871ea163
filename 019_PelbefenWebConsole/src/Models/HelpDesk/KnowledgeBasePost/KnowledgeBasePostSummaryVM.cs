/*
 * Read-only summary of a knowledge base post for modal display. It holds ids, the resolved title
 * and summary, authorship, dates, status, and counts for solutions, ratings, views, likes and
 * dislikes. The date display properties turn optional dates into yyyy-MM-dd text, with a dash when
 * the date is missing. KnowledgeBaseCategoryName reads through the optional category model.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCategory;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePostStatus;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.Core.Tag;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost
{
	public class KnowledgeBasePostSummaryVM : ModalContentVM
	{
		public Guid Id { get; set; }

		public Guid? AuthorId { get; set; }

		public Guid? LastAuthorId { get; set; }

		public string Number { get; set; }

		public string Version { get; set; }

		public string Title { get; set; }

		public string Summary { get; set; }

		public bool System { get; set; }

		public EKnowledgeBasePostStatus? Status { get; set; }

		public DateTime? CreatedDate { get; set; }

		public DateTime? UpdatedDate { get; set; }

		public DateTime? PublishDate { get; set; }

		/// <summary>
		/// A null date renders as a single dash, so a table cell built from this is never empty.
		/// </summary>
		public string PublishDateDisplay => PublishDate.HasValue ? PublishDate.Value.ToString("yyyy-MM-dd") : "-";

        public DateTime? ExpirationDate { get; set; }

		public string ExpirationDateDisplay => ExpirationDate.HasValue ? ExpirationDate.Value.ToString("yyyy-MM-dd") : "-";

		public string UpdatedDateDisplay => UpdatedDate.HasValue ? UpdatedDate.Value.ToString("yyyy-MM-dd") : "-";

		public string StatusDisplay { get; private set; }
        
		public string? AuthorFullName { get; set; }

		public string? LastAuthorFullName { get; set; }

		public int SolutionCount { get; set; }

		public double RatingAverage { get; set; }

		public int RatingCount { get; set; }
		public int ViewsCount { get; set; }

		// LIKES / DISLIKES
		public int LikeCount { get; set; }

		public int DislikeCount { get; set; }

		/// <summary>
		/// The knowledge base and category ids can be present without the KnowledgeBaseCategory
		/// model being loaded.
		/// </summary>
		public Guid? KnowledgeBaseId { get; set; }
		public Guid? KnowledgeBaseCategoryId { get; set; }
		public KnowledgeBaseCategoryVM? KnowledgeBaseCategory { get; set; }

		/// <summary>
		/// Tags keeps plain tag strings, while TagsList below keeps the inline tag models; the two
		/// are separate properties.
		/// </summary>
		public List<string> Tags { get; set; }
		public List<TagInlineVM> TagsList { get; set; }

		/// <summary>
		/// Returns an empty string instead of failing when no category model is attached, even if
		/// KnowledgeBaseCategoryId has a value.
		/// </summary>
		public string KnowledgeBaseCategoryName
		{
			get
			{
				if (KnowledgeBaseCategory == null)
				{
					return "";
				}

				return KnowledgeBaseCategory.NameTranslated;
			}
		}


        public void Translate(IStringLocalizer localizer)
		{
		}
	}
}
