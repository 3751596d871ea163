/*
 * Reports database health by opening a system context and asking whether it can connect within
 * five seconds.
 */
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Pelbefen.DataAccess.Entities.Contexts;

namespace Pelbefen.Web.API.Helpers {
	public class DatabaseHealthCheck : IHealthCheck {
		private readonly EntityContextFactory _factory;

		public DatabaseHealthCheck(EntityContextFactory factory) {
			_factory = factory;
		}

		public async Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = default) {
			try {
				// The linked source cancels on either the caller's token or the five-second
				// timeout. The resulting cancellation, like any other exception, is caught and
				// reported as Unhealthy with the exception attached.
				using var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
				timeout.CancelAfter(TimeSpan.FromSeconds(5));
				await using var db = _factory.CreateContextForSystem();
				var canConnect = await db.Database.CanConnectAsync(timeout.Token);
				return canConnect ? HealthCheckResult.Healthy() : HealthCheckResult.Unhealthy("Database unreachable");
			}
			catch(Exception ex) {
				return HealthCheckResult.Unhealthy("Database unavailable", ex);
			}
		}
	}
}
