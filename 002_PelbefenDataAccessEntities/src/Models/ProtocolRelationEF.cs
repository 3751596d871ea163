/*
 * Records one produced protocol: a required file and definition, optional links to a person, asset
 * or issue, the language, the creation time and an optional confirmation.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class ProtocolRelationEF : HorizonEntityBase
    {
        public string? Parameters { get; set; }

        public Guid? PersonId { get; set; }
        public PersonEF? Person { get; set; }

        public Guid? AssetId { get; set; }
        public AssetEF? Asset { get; set; }

        public Guid? IssueId { get; set; }
        public IssueEF? Issue { get; set; }

        public Guid FileId { get; set; }
        public FileResourceEF File { get; set; }

        public Guid ProtocolDefinitionId { get; set; }
        public ProtocolDefinitionEF ProtocolDefinition { get; set; }
		public DateTime CreatedDate { get; set; }
		/// <summary>
		/// ConfirmationById, ConfirmationDate and ConfirmationBy are all nullable and are set
		/// independently.
		/// </summary>
		public Guid? ConfirmationById { get; set; }
		public DateTime? ConfirmationDate { get; set; }
		public PersonEF? ConfirmationBy { get; set; }
        public Shared.LanguageCode LanguageCode { get; set; }
	}
}
