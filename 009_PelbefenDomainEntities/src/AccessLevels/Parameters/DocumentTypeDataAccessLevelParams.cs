namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Document types the user may work with.
/// </summary>
public class DocumentTypeDataAccessLevelParams : DataAccessLevelParameters
{
    public List<Guid> AllowedDocumentTypes { get; set; } = [];

    public bool AnyDocumentType { get; set; }
}
