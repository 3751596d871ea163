/*
 * Holds the id and name of one SNMP credential entry.
 */
namespace Pelbefen.Web.Console.Models.Settings;

public class CredentialSnmpListInlineVM
{
    public Guid? Id { get; set; }
    public string? Name { get; set; }
}
