/*
 * Links a protocol definition to an optional file for one language code.
 */
using System;
#pragma warning disable CS8632

namespace Pelbefen.DataAccess.Entities.Models
{
    public class ProtocolTranslationEF : HorizonEntityBase
	{
		public Guid ProtocolDefinitionId { get; set; }
		public ProtocolDefinitionEF ProtocolDefinition { get; set; }
		public Guid? FileResourceId { get; set; }
		public FileResourceEF? FileResource { get; set; }
		public Shared.LanguageCode   LanguageCode { get; set; }
	}
}
