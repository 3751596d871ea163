/*
 * Sends an MSI package to one agent for remote installation as a single multipart POST. The agent
 * id travels in the query string. The installer options go as UTF-8 text form parts alongside the
 * uploaded file, and the server's installation result comes back wrapped in an ApiResponse.
 */
using Flurl;
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using System.Text;

namespace Pelbefen.Web.ApiClient
{
	public class AgentMsiInstallationClient
	{
		private readonly WebApiClient client;

		private readonly string baseAddress
			= "api/AgentsInventory/AgentMsiInstallation";

		public AgentMsiInstallationClient(WebApiClient client)
		{
			this.client = client;
		}

		/// <summary>
		/// Booleans are written with bool.ToString, so those parts carry "True" or "False". A null
		/// properties string is sent as an empty part rather than left out.
		/// </summary>
		public Task<ApiResponse<RemoteMsiInstallationResultDto>> Install(
			Guid agentId,
			IFormFile file,
			bool silentMode,
			bool noRestart,
			bool verboseLogging,
			int timeoutSeconds,
			string properties)
			=> client.PostMultipartAsync<RemoteMsiInstallationResultDto>(
				$"{baseAddress}/Install"
					.SetQueryParam("agentId", agentId),

				new FormPart
				{
					FormPartName = "silentMode",
					HttpContent = new StringContent(silentMode.ToString(), Encoding.UTF8)
				},

				new FormPart
				{
					FormPartName = "noRestart",
					HttpContent = new StringContent(noRestart.ToString(), Encoding.UTF8)
				},

				new FormPart
				{
					FormPartName = "verboseLogging",
					HttpContent = new StringContent(verboseLogging.ToString(), Encoding.UTF8)
				},

				new FormPart
				{
					FormPartName = "timeoutSeconds",
					HttpContent = new StringContent(timeoutSeconds.ToString(), Encoding.UTF8)
				},

				new FormPart
				{
					FormPartName = "properties",
					HttpContent = new StringContent(properties ?? string.Empty, Encoding.UTF8)
				},

				new FileFormPart("file", file)
			);
	}
}
