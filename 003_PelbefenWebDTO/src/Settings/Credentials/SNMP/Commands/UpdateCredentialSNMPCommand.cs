/*
 * Update request for an SNMP credential, with the same fields and DataAnnotations bounds as
 * CreateCredentialSNMPCommand but built on UpdateCommand instead of CreateCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Settings.Credentials.SNMP.Commands;
public class UpdateCredentialSNMPCommand : UpdateCommand
{
    /// <summary>
    /// Whitespace-only or missing names fail Required. A 256-character Name fails MaxLength with
    /// "The Name shouldn't have more than 255 characters."
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Name { get; set; }

    [MaxLength(1024, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Description { get; set; }
    /// <summary>
    /// PortNumber and ProtocolVersion carry no range attribute, so any int value passes validation
    /// here.
    /// </summary>
    public int PortNumber { get; set; }
    public int ProtocolVersion { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string ReadCommunity { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string WriteCommunity { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string ContextName { get; set; }

    /// <summary>
    /// Limited to 50 characters, while the community, context and password strings allow 255.
    /// </summary>
    [MaxLength(50, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string UserName { get; set; }
    public int? AuthenticationProtocol { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string AuthenticationPassword { get; set; }
    public int? EncryptionType { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string EncryptionPassword { get; set; }
    public bool? Default { get; set; }
}
