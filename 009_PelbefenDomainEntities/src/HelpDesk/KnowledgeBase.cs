/*
 * Represents a knowledge base: a translated name and description alongside legacy plain-text
 * fields, a color, a system flag, a link and its categories.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using System;
using System.Collections.Generic;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class KnowledgeBase : BaseModel
	{
		public string NameOld { get; set; }
		public Translation Name { get; set; }
		public Guid? NameId { get; set; }

		public string DescriptionOld { get; set; }
		public Translation Description { get; set; }
		public Guid? DescriptionId { get; set; }

		public string Color { get; set; }

		public bool System { get; set; }

		public string Link { get; set; }

		public List<KnowledgeBaseCategory> KnowledgeBaseCategories { get; set; }

		public KnowledgeBase()
		{

		}
		/// <summary>
		/// Assigns the Id first because both translation keys embed it, as in
		/// KnowledgeBase_{Id}_Name. Each CreateSystem call gets a single text. NameOld,
		/// DescriptionOld, Link and the category list stay unset.
		/// </summary>
		public KnowledgeBase(string nameValue, string description, string color, bool system, Guid dralaDexId)
		{
			Id = Guid.NewGuid();
			Name = Translation.CreateSystem($"KnowledgeBase_{Id}_Name", nameValue);

			Description = Translation.CreateSystem($"KnowledgeBase_{Id}_Description", description);
			Color = color;

			DralaDexId = dralaDexId;
			System = system;
		}
	}
}
