/*
 * Associates one language of a ProtocolDefinition with an optional file resource, forming the
 * other side of ProtocolDefinition.ProtocolTranslations.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.AssetManagement.Protocols;

public class ProtocolTranslation : BaseModel
{
    public Guid ProtocolDefinitionId { get; set; }
    public ProtocolDefinition ProtocolDefinition { get; set; }
    public Guid? FileResourceId { get; set; }

    public LanguageCode LanguageCode { get; set; }
}
