/*
 * Reports healthy only when the backend API answers its readiness endpoint with a success status.
 * The base address is read from configuration on every check and a named "apiHealth" client sends
 * the GET. Bad configuration, a non-success status and any exception, cancellation included, all
 * become an Unhealthy result rather than a thrown error.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace Pelbefen.Web.Console.Helpers;

public class ApiHealthCheck : IHealthCheck
{
	private readonly System.Net.Http.IHttpClientFactory _httpClientFactory;

	private readonly Microsoft.Extensions.Configuration.IConfiguration _configuration;

	public ApiHealthCheck(System.Net.Http.IHttpClientFactory httpClientFactory, Microsoft.Extensions.Configuration.IConfiguration configuration)
	{
		_httpClientFactory = httpClientFactory;
		_configuration = configuration;
	}

	public async System.Threading.Tasks.Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default)
	{
		try
		{
			var raw = _configuration.GetValue<string>("ApiClientBaseAddress");
			if (!System.Uri.TryCreate(raw, System.UriKind.Absolute, out var baseUri))
				return HealthCheckResult.Unhealthy("ApiClientBaseAddress is not configured");

			// The leading slash makes the path replace any path on the base, so a base address
			// ending in /api/ still resolves to /health/ready at the host root.
			var url = new System.Uri(baseUri, "/health/ready"); // API readiness endpoint
			var client = _httpClientFactory.CreateClient("apiHealth");

			using var resp = await client.GetAsync(url, cancellationToken);
			return resp.IsSuccessStatusCode
				? HealthCheckResult.Healthy()
				: HealthCheckResult.Unhealthy($"API returned {(int)resp.StatusCode}");
		}
		catch (System.Exception ex)
		{
			return HealthCheckResult.Unhealthy("API unreachable", ex);
		}
	}
}
