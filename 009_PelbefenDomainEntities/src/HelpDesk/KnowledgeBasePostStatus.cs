/*
 * Defines a configurable post status with a translated name, an optional built-in status code and
 * an optional sort position.
 */
using System;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class KnowledgeBasePostStatus : BaseModel
	{
		public string NameOld { get; set; }
		public Translation Name { get; set; }
		public Guid? NameId { get; set; }

		public EKnowledgeBasePostStatus? SystemStatusCode { get; set; }

		public int? OrderIndex { get; set; }

		public string GetName(LanguageCode languageCode)
		{
			return Name?.GetText(languageCode) ?? "";
		}


		/// <summary>
		/// MemberwiseClone is shallow, so the clone shares the same Name translation object.
		/// </summary>
		public object Clone() => MemberwiseClone();
	}
}
