using System.ComponentModel.DataAnnotations;
namespace Pelbefen.DataAccess.Entities.Models.Credentials;

/// Database entity for SNMP credential configuration associated with a credential.
public class CredentialSnmpEF : SoftDeleteEntity
{
	/// Authentication password for SNMPv3 authentication.
	[StringLength(50)]
	public String? AuthPassword { get; set; }

	/// Authentication protocol used for SNMPv3 (e.g., MD5, SHA).
	[StringLength(50)]
	public String? AuthProtocol { get; set; }

	/// Identifier of the associated credential entity, if any (an SNMP credential is saved on its own).
	public Guid? CredentialId { get; set; }

	/// Navigation property to the related `CredentialEF`.
	public CredentialEF CredentialEF { get; set; }

	/// Name of the SNMP credential.
	[StringLength(255)]
	public String Name { get; set; }

	/// SNMP write community, SNMPv3 context and whether this is the default SNMP credential.
	[StringLength(50)]
	public String? WriteCommunity { get; set; }
	[StringLength(50)]
	public String? ContextName { get; set; }
	public Boolean? Default { get; set; }

	/// Description or label for the SNMP profile.
	[StringLength(50)]
	public String Description { get; set; }

	/// Password used to encrypt SNMPv3 traffic when using encryption protocols (e.g., AES, DES).
	[StringLength(50)]
	public String? EncryptPassword { get; set; }

	/// Encryption protocol used for SNMPv3 (e.g., AES, DES).
	[StringLength(50)]
	public String? EncryptProtocol { get; set; }

	/// SNMP port number (typically 161).
	public Int32 Port { get; set; }

	/// SNMP read community string.
	[StringLength(50)]
	public String ReadCommunity { get; set; }

	/// SNMP security level (e.g., noAuthNoPriv, authNoPriv).
	[StringLength(50)]
	public String SecurityLevel { get; set; }

	/// SNMP security name (username) used in SNMPv3.
	[StringLength(50)]
	public String SecurityName { get; set; }

	/// SNMP protocol version (e.g., "1", "2c", "3").
	[StringLength(50)]
	public String Version { get; set; }
}
