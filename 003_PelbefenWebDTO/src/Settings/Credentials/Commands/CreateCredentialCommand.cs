using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Credentials.Commands;

/// <summary>
/// Generic credential create where type-specific settings travel as the Data string.
/// </summary>
public class CreateCredentialCommand : CreateCommand
{
    public string Name { get; set; }
    public string Description { get; set; }
    public bool Enabled { get; set; }
    public CredentialType CredentialType { get; set; }
    public string? Data { get; set; }
}
