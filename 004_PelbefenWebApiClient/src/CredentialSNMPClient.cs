/*
 * Binds the SNMP credential types to the api/settings/credentialssnmp route, using the generic
 * DataQuery for lists; every operation comes from the base client.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.Credentials.SNMP;
using Pelbefen.Web.DTO.Settings.Credentials.SNMP.Commands;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.Web.ApiClient;

public class CredentialSNMPClient : NewBaseClient<CredentialSNMPDto, CreateCredentialSNMPCommand, UpdateCredentialSNMPCommand, DataQuery>
{
	public CredentialSNMPClient(WebApiClient client)
	: base(client, "api/settings/credentialssnmp")
	{
	}
}
