/*
 * Read model for an SNMP credential: its Guid Id plus every field the create and update commands
 * send, without their validation attributes.
 */
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Settings.Credentials.SNMP;
public class CredentialSNMPDto : BaseDto
{
    public Guid Id { get; set; }
    public String Name { get; set; }
    public string Description { get; set; }
    public int PortNumber { get; set; }
    public int ProtocolVersion { get; set; }
    public string ReadCommunity { get; set; }
    public string WriteCommunity { get; set; }
    public string ContextName { get; set; }
    public string UserName { get; set; }
    public int? AuthenticationProtocol { get; set; }
    public string AuthenticationPassword { get; set; }
    public int? EncryptionType { get; set; }
    public string EncryptionPassword { get; set; }
    /// <summary>
    /// Nullable bool, so a record may carry neither true nor false.
    /// </summary>
    public bool? Default { get; set; }
}
