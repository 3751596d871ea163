/*
 * Create request for an SNMP credential whose string fields are bounded by DataAnnotations
 * attributes. It matches UpdateCredentialSNMPCommand field for field and attribute for attribute,
 * so a change to a limit here needs the same change there.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Settings.Credentials.SNMP.Commands;
public class CreateCredentialSNMPCommand : CreateCommand
{
    /// <summary>
    /// Required rejects null, empty and whitespace-only names. In the messages, {0} becomes the
    /// member name and {1} the limit, so a 300-character Name yields "The Name shouldn't have more
    /// than 255 characters."
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Name { get; set; }

    /// <summary>
    /// MaxLength lets null through, so Name is the only required field and Description may be null
    /// or up to 1024 characters.
    /// </summary>
    [MaxLength(1024, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Description { get; set; }
    public int PortNumber { get; set; }
    public int ProtocolVersion { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string ReadCommunity { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string WriteCommunity { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string ContextName { get; set; }

    /// <summary>
    /// UserName has the tightest bound, 50 characters, against 255 for the other short strings.
    /// </summary>
    [MaxLength(50, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string UserName { get; set; }
    /// <summary>
    /// Nullable, so no authentication protocol needs to be given.
    /// </summary>
    public int? AuthenticationProtocol { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string AuthenticationPassword { get; set; }
    public int? EncryptionType { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string EncryptionPassword { get; set; }
    public bool? Default { get; set; }
}
