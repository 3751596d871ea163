/*
 * Pairs a knowledge base post status with its localized display name, for use in status choice
 * lists.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.HelpDesk.KnowledgeBasePost
{
	public class KnowledgeBasePostStatusVM
	{
		/// <summary>
		/// This is null when the object is built with the parameterless constructor, and
		/// DisplayName then yields an empty string for every status.
		/// </summary>
		private readonly IStringLocalizer? localizer;

		public EKnowledgeBasePostStatus Id { get; set; }

		/// <summary>
		/// Uses the status name as the resource key. For example, Review looks up
		/// localizer["Review"]. Any value outside the eight listed statuses maps to an empty
		/// string.
		/// </summary>
		public string DisplayName => Id switch
		{
			EKnowledgeBasePostStatus.Draft => localizer?["Draft"].Value ?? "",
			EKnowledgeBasePostStatus.Review => localizer?["Review"].Value ?? "",
			EKnowledgeBasePostStatus.Approved => localizer?["Approved"].Value ?? "",
			EKnowledgeBasePostStatus.Scheduled => localizer?["Scheduled"].Value ?? "",
			EKnowledgeBasePostStatus.Published => localizer?["Published"].Value ?? "",
			EKnowledgeBasePostStatus.Expired => localizer?["Expired"].Value ?? "",
			EKnowledgeBasePostStatus.Archived => localizer?["Archived"].Value ?? "",
			EKnowledgeBasePostStatus.Deleted => localizer?["Deleted"].Value ?? "",
			_ => "",
		};

		public KnowledgeBasePostStatusVM()
		{ 
		}

		public KnowledgeBasePostStatusVM(IStringLocalizer localizer)
		{
			this.localizer = localizer;
		}

        public KnowledgeBasePostStatusVM(EKnowledgeBasePostStatus id, IStringLocalizer localizer)
        {
			Id = id;
			this.localizer = localizer;
        }
	 }
}
