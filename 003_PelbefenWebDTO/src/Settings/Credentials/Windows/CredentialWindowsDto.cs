using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.Credentials.Windows;

/// <summary>
/// A Windows (domain) account used to reach machines.
/// </summary>
public class CredentialWindowsDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
}
