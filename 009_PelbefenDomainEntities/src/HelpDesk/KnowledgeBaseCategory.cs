/*
 * Represents one category node of a knowledge base tree, taking its tree shape from TreeStructure,
 * with a translated name and description and a required KnowledgeBaseId.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using System;


namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class KnowledgeBaseCategory : TreeStructure<KnowledgeBaseCategory>
	{
		public string NameOld { get; set; }
		public Translation Name { get; set; }
		public Guid? NameId { get; set; }

		public string DescriptionOld { get; set; }
		public Translation Description { get; set; }
		public Guid? DescriptionId { get; set; }
		public Guid KnowledgeBaseId { get; set; }

		public bool System { get; set; }

		public KnowledgeBaseCategory()
		{

		}
		/// <summary>
		/// Generates the Id before building the translations, since their keys embed it. The same
		/// text is passed three times, so every language filled by CreateSystem starts with an
		/// identical name and description.
		/// </summary>
		public KnowledgeBaseCategory(string nameValue, string description, Guid knowledgeBaseId, bool system, Guid dralaDexId)
		{
			Id = Guid.NewGuid();
			Name = Translation.CreateSystem($"KnowledgeBaseCategory_{Id}_Name", nameValue, nameValue, nameValue);
			Description = Translation.CreateSystem($"KnowledgeBaseCategory_{Id}_Description", description, description, description);
			DralaDexId = dralaDexId;
			KnowledgeBaseId = knowledgeBaseId;
			System = system;
		}
	}
}
