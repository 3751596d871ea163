/*
 * Holds the SNMP credential edit form, where the protocol version decides whether the secure
 * parameters apply. Setting ProtocolVersion updates SecureParamsEnabled. Turning
 * SecureParamsEnabled off resets the authentication protocol and encryption type to None, so the
 * order in which properties are assigned matters.
 */
using Pelbefen.DevicesDiscovery.Network.Discovery.SNMP.Enums;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings;

public class CredentialSnmpVM : ModalContentVM
{
    public Guid? Id { get; set; }

    [Display(Name = "Name")]
    [Required(ErrorMessage = "Name is required.")]
    public string Name { get; set; }

    [Display(Name = "Port number")]
    public int PortNumber { get; set; }

    [Display(Name = "Community")]
    public string? ReadCommunity { get; set; }

    [Display(Name = "User")]
    public string? UserName { get; set; }

    [Display(Name = "Context")]
    public string? ContextName { get; set; }

    [Display(Name = "Protocol")]
    public SNMPAuthenticationProtocolEnum AuthenticationProtocol { get; set; }

    [DataType(DataType.Password)]
    public string? AuthenticationPassword { get; set; }
    public SNMPEncryptionTypeEnum EncryptionType { get; set; }

    [DataType(DataType.Password)]
    public string? EncryptionPassword { get; set; }

    private SNMPProtocolVersionEnum protocolVersion;
    [Display(Name = "Protocol")]
    public SNMPProtocolVersionEnum ProtocolVersion 
    { 
        get { return protocolVersion; } 
        set 
        { 
            // Assigning the current version does nothing, so SecureParamsEnabled is recomputed
            // only on a real change.
            if (protocolVersion != value) 
            { 
                protocolVersion = value;
                // Versions 1 and 2c disable the secure parameters; any other version enables them.
                if(protocolVersion == SNMPProtocolVersionEnum.SNMPVersion1 || protocolVersion == SNMPProtocolVersionEnum.SNMPVersion2C)
                {
                    SecureParamsEnabled = false;
                }
                else
                {
                    SecureParamsEnabled = true;
                }
            } 
        } 
    }

    public bool Default { get; set; }

    private bool secureParamsEnabled;
    public bool SecureParamsEnabled 
    {
        get { return secureParamsEnabled; }
        set 
        {
            if (secureParamsEnabled != value)
            {
                // Only a change from enabled to disabled clears the two enums, and the passwords
                // are kept. For example, switching from a secure version to v2c resets
                // AuthenticationProtocol and EncryptionType to None, which undoes any value set
                // before the switch.
                if(secureParamsEnabled)
                {
                    AuthenticationProtocol = SNMPAuthenticationProtocolEnum.None;
                    EncryptionType = SNMPEncryptionTypeEnum.None;
                }
                secureParamsEnabled = value;
            }
        }
    }

    public CredentialSnmpVM() : base("CredentialsSNMP/CredentialSNMPView")
    {
    }
}
