using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.Credentials;

/// <summary>
/// A stored credential; its type-specific settings travel as the Data string.
/// </summary>
public class CredentialDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public bool Enabled { get; set; }
    public CredentialType CredentialType { get; set; }
    public string? Data { get; set; }
}
