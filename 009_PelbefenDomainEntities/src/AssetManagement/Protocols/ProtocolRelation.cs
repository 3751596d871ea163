/*
 * Entity for one issued protocol. It records the definition it came from, the generated file, the
 * optional asset, person and issue it concerns, the form data as JSON, and confirmation fields.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.AssetManagement.Protocols;

public class ProtocolRelation : BaseModel
{
    public ProtocolRelation()
    {
        Id = Guid.NewGuid();
    }

    /// <summary>
    /// Copies IssueId, Parameters and ProtocolDefinitionId from the create command, while the
    /// caller supplies the file id and the optional asset and person. CreatedDate is stamped in
    /// UTC; LanguageCode and the confirmation fields stay at their defaults.
    /// </summary>
    public ProtocolRelation(Web.DTO.CMDB.Protocol.Commands.CreateProtocolCommmand c,
        Guid? assetId, Guid fileId, Guid? personId = null)
    {
        Id = Guid.NewGuid();
        PersonId = personId;
        AssetId = assetId;
        IssueId = c.IssueId;
        Parameters = c.Parameters;
        FileId = fileId;
        ProtocolDefinitionId = c.ProtocolDefinitionId;
        CreatedDate = DateTime.UtcNow;
    }

    //JSON - dane z formularza (FormData)
    public string Parameters { get; set; }
    public Guid? PersonId { get; set; }
    public Guid? AssetId { get; set; }
    public Guid? IssueId { get; set; }
        
    public Guid FileId { get; set; }
    public Guid ProtocolDefinitionId { get; set; }

    public DateTime CreatedDate { get; set; }
    public Guid? ConfirmationById { get; set; }
    public DateTime? ConfirmationDate { get; set; }

    public LanguageCode LanguageCode { get; set; }
}
