/*
 * Editable model for a knowledge base post, rendered through the
 * KnowledgeBasePosts/EditableKnowledgeBasePostView modal view. Title, Summary and Body are
 * per-language translation sets checked by the translation attributes. Each is paired with a
 * required text id and a resolved Translated string. The localizing constructor prepares empty
 * translation sets and the full list of selectable statuses. TryFillEmptyTranslations, DecodeBody
 * and Translate prepare the content, and the gallery helpers pick image and PDF attachments out of
 * FileResources.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBase;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBaseCategory;
using Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePostStatus;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.Console.Models.Settings.Translation;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost
{
	public class KnowledgeBasePostVM : ModalContentVM
	{
		
		public Guid Id { get; set; }

		public Guid? ParentId { get; set; }
		
		public Guid? AuthorId { get; set; }

		public Guid? LastAuthorId { get; set; }

		public string Number { get; set; }
		
		/// <summary>
		/// Required is on the nullable id, so a post with no stored title text id fails validation
		/// even when Title has entries.
		/// </summary>
		[Required]
		[Display(Name = "Title")]
		public Guid? TitleId { get; set; }
		[Display(Name = "Title")]
		public string TitleTranslated { get; set; }

		[Display(Name = "Title")]
		[TranslationRequired]
		[TranslationMaxLength(255)]
		public TranslationInlineVM Title { get; set; }

		[Required]
		[Display(Name = "Summary")]
		public Guid? SummaryId { get; set; }

		[Display(Name = "Summary")]
		public string? SummaryTranslated { get; set; }

		/// <summary>
		/// Summary has a length cap but, unlike Title and Body, no TranslationRequired check, so it
		/// may be left blank.
		/// </summary>
		[Display(Name = "Summary")]
		[TranslationMaxLength(512)]
		public TranslationInlineVM Summary { get; set; }

		[Required]
		[Display(Name = "Body")]
		public Guid? BodyId { get; set; }

		[Display(Name = "Body")]
		public string BodyTranslated { get; set; }
		
		[Display(Name = "Body")]
		[TranslationRequired]
		public TranslationInlineVM Body { get; set; }

		[Display(Name = "Status")]
		public KnowledgeBastPostStatusInlineVM PostStatus { get; set; }

		public DateTime? CreatedDate { get; set; }

		public DateTime? UpdatedDate { get; set; }
		
		[Display(Name = "PublishDate")]
		public DateTime? PublishDate { get; set; }

		[Display(Name = "ExpirationDate")]
		public DateTime? ExpirationDate { get; set; }

		public string PublishDateDisplay => PublishDate.HasValue ? PublishDate.Value.ToString("yyyy-MM-dd") : "-";

		public string ExpirationDateDisplay => ExpirationDate.HasValue ? ExpirationDate.Value.ToString("yyyy-MM-dd") : "-";

		public string UpdatedDateDisplay => UpdatedDate.HasValue ? UpdatedDate.Value.ToString("yyyy-MM-dd") : "-";

		public DateTime? ArchiveDate { get; set; }

		public DateTime? DeletedDate { get; set; }

		public KnowledgeBasePostType Type { get; set; }

		public bool System { get; set; }

		public string StatusDisplay { get; private set; }

		/// <summary>
		/// Choice list for the status picker. Only the localizing constructor fills it; after the
		/// parameterless constructor it is null.
		/// </summary>
		public List<KnowledgeBasePostStatusVM> Statuses { get; set; }
        
		public int SolutionCount { get; set; }

		public string AuthorFullName { get; set; }

		public string LastAuthorFullName { get; set;}

		public PersonVM Author { get; set; }

		public PersonVM LastAuthor { get; set; }
		[Display(Name = "KnowledgeBase")]
		public Guid? KnowledgeBaseId  { get; set; }
		public KnowledgeBaseVM KnowledgeBase { get; set; }

		/// <summary>
		/// A category choice is mandatory, while KnowledgeBaseId above carries no such check.
		/// </summary>
		[Display(Name = "KnowledgeBaseCategory")]
		[Required(ErrorMessage = "Knowledge base category is required!")]
		public Guid? KnowledgeBaseCategoryId { get; set; }

		public KnowledgeBaseCategoryVM KnowledgeBaseCategory { get; set; }

		public SelectAttachmentsVM FileUpload { get; set; }
		/// <summary>
		/// Both attachment lists may be null; getGalleryResources treats a null FileResources as
		/// empty.
		/// </summary>
		public List<Guid>? FileResourceIds { get; set; }
		public List<FileResourceVM>? FileResources { get; set; }

		[Display(Name = "Eligible user conditional groups")]
		public List<Guid>? EligibleUserConditionalGroupIds { get; set; }

		[Display(Name = "Tags")]
		public List<Guid>? TagIds { get; set; }

		public List<KnowledgeBasePostTagVM>? Tags { get; set; }

		[Display(Name = "Status")]
		public Guid StatusId { get; set ; }

		public double? RateValue { get; set; }

		// RATING
		public double RatingAverage { get; set; }

		public int RatingCount { get; set; }
		public int ViewsCount { get; set; }

		// LIKES / DISLIKES
		public bool? IsLiked { get; set; }

		public int LikeCount { get; set; }

		public int DislikeCount { get; set; }

		public bool IsFavourite { get; set; }
		[Display(Name = "Last review date")]
		public DateTime? LastReviewDate { get; set; }

		[Display(Name = "Next review date")]
		public DateTime? NextReviewDate { get; set; }

		public string Version { get; set; }

		/// <summary>
		/// Adds one status entry per post status, in order from Draft through Deleted. All entries
		/// share the given localizer, so the picker offers eight localized names.
		/// </summary>
		public KnowledgeBasePostVM(IStringLocalizer localizer, List<LanguageCode> avalaibleLanguages) : base("KnowledgeBasePosts/EditableKnowledgeBasePostView")
		{
			Body = new TranslationInlineVM(avalaibleLanguages);
			Summary = new TranslationInlineVM(avalaibleLanguages);
			Title = new TranslationInlineVM(avalaibleLanguages);
			Statuses = new List<KnowledgeBasePostStatusVM>() {
				new KnowledgeBasePostStatusVM(EKnowledgeBasePostStatus.Draft, localizer),
				new KnowledgeBasePostStatusVM(EKnowledgeBasePostStatus.Review, localizer),
				new KnowledgeBasePostStatusVM(EKnowledgeBasePostStatus.Approved, localizer),
				new KnowledgeBasePostStatusVM(EKnowledgeBasePostStatus.Scheduled, localizer),
				new KnowledgeBasePostStatusVM(EKnowledgeBasePostStatus.Published, localizer),
				new KnowledgeBasePostStatusVM(EKnowledgeBasePostStatus.Expired, localizer),
				new KnowledgeBasePostStatusVM(EKnowledgeBasePostStatus.Archived, localizer),
				new KnowledgeBasePostStatusVM(EKnowledgeBasePostStatus.Deleted, localizer)
			};
		}

		/// <summary>
		/// The null-conditional calls skip any translation set that is absent, for example after
		/// the parameterless constructor.
		/// </summary>
		public void TryFillEmptyTranslations()
		{
			Body?.TryFillEmptyEntries();
			Summary?.TryFillEmptyEntries();
			Title?.TryFillEmptyEntries();
		}

		/// <summary>
		/// Replaces the resolved status name with its text for the given language. It keeps the
		/// previous text when the status has no name or no translation for that language.
		/// </summary>
		public void Translate(IStringLocalizer localizer, LanguageCode lang)
		{
			PostStatus.NameTranslated = PostStatus?.Name?.GetTranslation(lang) ?? PostStatus.NameTranslated;
		}
		/// <summary>
		/// For use where no localizer is available. It leaves the translation sets and Statuses
		/// null and sets CreatedDate from the local clock.
		/// </summary>
		public KnowledgeBasePostVM() : base("KnowledgeBasePosts/EditableKnowledgeBasePostView")
		{
			CreatedDate = DateTime.Now;
		}

		/// <summary>
		/// Turns HTML entities in each body entry back into characters; for example,
		/// &amp;lt;p&amp;gt; becomes &lt;p&gt;. A null entry text becomes an empty string. Body and
		/// its Entries must be non-null before calling.
		/// </summary>
		public void DecodeBody()
		{
			foreach (var entry in Body.Entries)
			{
				entry.Text = HttpUtility.HtmlDecode(entry?.Text??"");
			}
		}

		/// <summary>
		/// Keeps only entries for which isImage or isPdf is true. FindAll returns a new list, so
		/// changing the result does not alter FileResources.
		/// </summary>
		public List<FileResourceVM> getGalleryResources()
		{
			return FileResources?.FindAll(x => x.isImage() || x.isPdf()) ?? new List<FileResourceVM>();
		}

		/// <summary>
		/// Runs the full filter on every call just to test for at least one image or PDF
		/// attachment.
		/// </summary>
		public bool hasGalleryResources()
		{
			return getGalleryResources().Count > 0;
		}

	}
}
