/*
 * Update request carrying a credential's editable fields. Unlike the SNMP commands, it declares no
 * validation attributes, and only Data is marked nullable.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.Credentials.Commands;
public class UpdateCredentialCommand : UpdateCommand
{
    public string Name { get; set; }
    public string Description { get; set; }
    public bool Enabled { get; set; }
    public CredentialType CredentialType { get; set; }
    public string? Data { get; set; }
}
