/*
 * Prepares the databases before the rest of the API uses them. It initializes the main datastore
 * and, in multi-tenant multi-database mode, each tenant's datastore. It then loads the secret
 * cryptography key, seeds data for all horizons and records this webhost runtime in the audit
 * tables. All of this is awaited inside OnStartAsync, so the base StartAsync keeps the worker in
 * Starting until it finishes. Success completes the source that OnStopAsync returns. A failure
 * marks the worker Crashed and asks the application to stop.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Audits;
using Pelbefen.Shared;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Web.API.Helpers;

namespace Pelbefen.Web.API.Services
{
    public class DatabaseInitializerService : HostedService
    {
        private readonly DAOContextFactory contextFactory;
        private readonly IHostApplicationLifetime applicationLifetime;
        private readonly IServiceProvider serviceProvider;
        private readonly IConfiguration configuration;

        /// <summary>
        /// Completed only after initialization succeeds. OnStopAsync hands back its task.
        /// </summary>
        private readonly TaskCompletionSource<object> completion;

        public DatabaseInitializerService(DAOContextFactory contextFactory, ILogger<DatabaseInitializerService> logger, IHostApplicationLifetime applicationLifetime, IServiceProvider serviceProvider, IConfiguration configuration, IBackgroundWorkerSignaler workManager)
            : base(WorkerType.DatabaseInitializer, workManager, "Database Initializer", logger)
        {
            this.contextFactory = contextFactory;
            this.applicationLifetime = applicationLifetime;
            this.serviceProvider = serviceProvider;
            this.configuration = configuration;
            this.completion = new TaskCompletionSource<object>();
        }

        protected override async Task OnStartAsync(CancellationToken cancellationToken)
        {
            logger.LogInformation("Database initialization started");
            logger.LogInformation($"Database tenancy mode: {EntityContextFactory.TenancyMode}");

            try
            {
                using (SystemDAOContext context = contextFactory.CreateContextForSystem())
                {
                    logger.LogInformation("Initializing main database");
                    await context.InitializeDatastore();

                    // The tenant ids are read after the main datastore is initialized, because
                    // they come from the main database's DralaDex repository.
                    List<Guid> horizons = await context.DralaDexRepository.GetAllIds();
                    
                    // In any other tenancy mode, the main datastore is the only one initialized.
                    if (EntityContextFactory.TenancyMode == DatabaseTenancyMode.MultiTenant_MultiDatabase)
                    {
                        foreach (Guid item in horizons)
                        {
                            logger.LogInformation($"Initializing database for tenant: {item}");
                            using DAOContext dralaDexContext = contextFactory.CreateContextForHorizon(item);
                            await dralaDexContext.InitializeDatastore();
                        }
                    }
                }


                using (SystemDAOContext context = contextFactory.CreateContextForSystem())
                {
                    // Load or create cryptography key
                    string key = await context.SystemConfiguration.GetOrCreateCryptographyKeyAsync(cancellationToken);
                    SecretCryptography.Initialize(key);
                }

                var dataSeedingService = new DataSeedingService(contextFactory, logger, serviceProvider, configuration);
                await dataSeedingService.SeedDataForAllHorizonsAsync();

                using (var context = contextFactory.CreateContextForSystem())
                {
                    // Auditor runtime is for linking historic audit events to the webhost. 
                    // The webhost must appear to be deleted of it is excluded from the latest materialized configuration.
                    // If you run same backend code twice in the same database, then the latest runtime will appear deleted for the first runtime.
                    Guid HorizonId = (await context.DralaDexRepository.GetAllAsync()).Data.First().Id;
                    await context.AuditWebhostRuntimeRepository.AddAsync(WebhostRuntime.Create(Program.Options.WebhostRuntimeId, HorizonId));
                    await context.CommitAsync();

                    if (EntityContextFactory.TenancyMode == DatabaseTenancyMode.MultiTenant_MultiDatabase)
                    {
                        // Each tenant database gets its own runtime record, linked to the first
                        // DralaDex row of that tenant's own database rather than the main one.
                        List<Guid> horizons = await context.DralaDexRepository.GetAllIds();
                        foreach (Guid item in horizons)
                        {
                            using DAOContext dralaDexContext = contextFactory.CreateContextForHorizon(item);
                            Guid dralaDexId = (await dralaDexContext.DralaDexRepository.GetAllAsync()).Data.First().Id;
                            await dralaDexContext.AuditWebhostRuntimeRepository.AddAsync(WebhostRuntime.Create(Program.Options.WebhostRuntimeId, dralaDexId));
                            await dralaDexContext.CommitAsync();
                        }
                    }
                }


                logger.LogInformation("Database initialization completed");
                completion.SetResult(null);
            }
            catch (Exception ex)
            {
                logger.Log(LogLevel.Critical, ex, "Critical error when initializing database.");
                // The worker is marked Crashed here and again by the base StartAsync, which
                // catches the rethrow below and logs it a second time.
                SetState(HostedServiceState.Crashed, ex.ToString());
                // Requests a host shutdown so the API does not keep running after database
                // initialization has failed.
                applicationLifetime.StopApplication();
                throw;
            }
        }

        protected override Task OnStopAsync(CancellationToken cancellationToken)
        {
            return completion.Task;
        }
    }
}
