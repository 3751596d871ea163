/*
 * Entity for a protocol template: its name, type and data type, optional report file ids, a mask
 * with an auto-number counter, a custom flag and ordering. It also holds a JSON parameter string
 * whose fields match the ProtocolParameters class, and its per-language translations.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.Domain.Entities.AssetManagement.Protocols;

public class ProtocolDefinition : BaseModel
{
    public string Name { get; set; }
    public string Description { get; set; }
        
    public ProtocolType Type { get; set; }
    public ProtocolDataType DataType { get; set; }

    public Guid? ReportFileId { get; set; }
    public Guid? VendorReportFileId { get; set; }

    public Guid? SystemCode { get; set; }

    public string Mask { get; set; }
    public int AutoNumber { get; set; }

    public bool Custom { get; set; }

    public int OrderIndex { get; set; }

    // JSON { signatureStampPositionX, signatureStampPositionY}
    public string ProtocolParameters { get; set; }

    /// <summary>
    /// Not initialized here, so it stays null until assigned or loaded; each ProtocolTranslation
    /// points back through ProtocolDefinitionId.
    /// </summary>
    public List<ProtocolTranslation> ProtocolTranslations { get; set; }
}
