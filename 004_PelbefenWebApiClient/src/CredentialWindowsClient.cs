/*
 * Binds the Windows credential DTO, command and list query types to the
 * api/settings/credentialswindows route; every operation comes unchanged from the base client.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.Credentials;
using Pelbefen.Web.DTO.Settings.Credentials.Windows;
using Pelbefen.Web.DTO.Settings.CredentialWindows.Commands;
using Pelbefen.Web.DTO.Settings.CredentialWindows.Queries;

namespace Pelbefen.Web.ApiClient;

public class CredentialWindowsClient : NewBaseClient<CredentialWindowsDto, CreateCredentialWindowsCommand, UpdateCredentialWindowsCommand, GetCredentialWindowsListQuery>
{
	public CredentialWindowsClient(WebApiClient client)
	: base(client, "api/settings/credentialswindows")
	{
	}
}
