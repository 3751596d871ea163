/*
 * Create request for a credential entry; its four string fields carry no validation attributes.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.CredentialWindows.Commands;

public class CreateCredentialWindowsCommand : CreateCommand
{
    public string Name { get; set; }
    public string Description { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
}
