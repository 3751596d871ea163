/*
 * Client for stored credentials on api/settings/credentials, adding a by-type listing to the base
 * calls.
 */
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Settings.Credentials;
using Pelbefen.Web.DTO.Settings.Credentials.Commands;
using Pelbefen.Web.DTO.Settings.Credentials.Queries;

namespace Pelbefen.Web.ApiClient;

public class CredentialClient : NewBaseClient<CredentialDto, CreateCredentialCommand, UpdateCredentialCommand, GetCredentialListQuery>
{
	public CredentialClient(WebApiClient client)
	: base(client, "api/settings/credentials")
	{
	}
	public virtual Task<List<CredentialDto>> GetAllOfTypeAsync(CredentialType? credentialTypeId = null)
	{
		// A null type is written as well, which overwrites any type filter left from an earlier
		// call on this instance.
		_queryDto.CredentialType = credentialTypeId;

		return this.GetAllAsync();
	}
}
