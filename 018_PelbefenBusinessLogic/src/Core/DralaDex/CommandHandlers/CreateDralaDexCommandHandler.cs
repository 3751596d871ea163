/*
 * Creates a new horizon after checking that the supplied encrypted license names the requested id,
 * then seeds the horizon's own data. The horizon record is first saved disabled through the system
 * context. A horizon-scoped context then copies the record if it is absent and stores the license
 * and installation language. It runs the seeding service, sets the admin password, creates an
 * organization of the "our organization" type and overwrites the Web API base URL. Only when every
 * step succeeds is the horizon enabled in both stores. Failures are logged and rethrown, leaving
 * the system record disabled.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DralaDex.Commands;

namespace Pelbefen.BusinessLogic.Core.DralaDex.CommandHandlers;
using Pelbefen.Domain.Entities.Organizations;

public class CreateDralaDexCommandHandler : IRequestHandler<CreateDralaDexCommand, ICommandResult>
{
    /// <summary>
    /// Opens both the system-wide context and the per-horizon contexts used below.
    /// </summary>
    private readonly DAOContextFactory contextFactory;
    private readonly ILogger<CreateDralaDexCommandHandler> logger;
    private readonly IServiceProvider serviceProvider;

    public CreateDralaDexCommandHandler(IMapper mapper, DAOContextFactory contextFactory, ILogger<CreateDralaDexCommandHandler> logger, IServiceProvider serviceProvider)
    {
        this.contextFactory = contextFactory;
        this.logger = logger;
        this.serviceProvider = serviceProvider;
    }

    public async Task<ICommandResult> Handle(CreateDralaDexCommand request, CancellationToken cancellationToken)
    {
        try
        {
            // The license must decrypt to JSON for PelbefenLicense whose DralaDexId equals
            // request.Id. Any exception, including a null deserialization result dereferenced on
            // the next line, falls to the catch and yields the same Forbidden result.
            string plainLicenseContent = new BravinexCryptoService(null, null).DecryptLines(request.License);
            var license = JsonConvert.DeserializeObject<PelbefenLicense>(plainLicenseContent);
            if (license.DralaDexId != request.Id)
            {
                return new CommandResult(Pelbefen.Utilities.ResultStatus.Forbidden, "Invalid license");
            }
        }
        catch
        {
            return new CommandResult(Pelbefen.Utilities.ResultStatus.Forbidden, "Invalid license");
        }

        // Kept open for the whole method because the finally block below uses it to flip
        // IsEnabled.
        using (SystemDAOContext systemContext = contextFactory.CreateContextForSystem())
        {
            // Starts disabled so the horizon cannot be used until seeding completes.
            var createdHorizon = new Pelbefen.Domain.Entities.DralaDex()
            {
                Id = request.Id,
                Name = request.Name,
                Description = request.Description,
                IsEnabled = false
            };
            await systemContext.DralaDexRepository.AddAsync(createdHorizon);
            // Committed before seeding, so the row exists even if seeding throws; it then simply
            // stays disabled.
            await systemContext.CommitAsync();

            logger.LogInformation($"Created new horizon: {createdHorizon.Name}. Seeding data...");

            // Import data for above created draladex.
            EntityContextFactory.EnableMultitenancy();
            // Set only as the very last step of the try block; the finally block reads it to
            // decide whether to enable the system record.
            var horizonSeeded = false;
            try
            {
                using (var horizonContext = contextFactory.CreateContextForHorizon(createdHorizon.Id, LanguageCode.EN_US))
                {
                    // Only the multi-database tenancy mode initializes a separate datastore for
                    // the new horizon.
                    if (EntityContextFactory.TenancyMode == Pelbefen.DataAccess.Entities.Models.DatabaseTenancyMode.MultiTenant_MultiDatabase)
                    {
                        // Initialize for horizon in its own schema
                        horizonContext.InitializeDatastore();
                    }

                    // The check includes disabled records because the record being copied is still
                    // disabled.
                    if (!await horizonContext.DralaDexRepository.ExistIncludingDisabledAsync(request.Id))
                    {
                        await horizonContext.DralaDexRepository.AddAsync(createdHorizon);
                        await horizonContext.CommitAsync();
                    }

                    // The license is stored exactly as received, still encrypted. The language is
                    // stored as the enum's integer rendered as text.
                    await horizonContext.Configuration.AddAsync(new Pelbefen.Domain.Entities.Configurations.Configuration() { Key = ConfigurationKey.License, Value = request.License, Id = Guid.NewGuid(), DralaDexId = createdHorizon.Id });
                    await horizonContext.Configuration.AddAsync(new Pelbefen.Domain.Entities.Configurations.Configuration() { Key = ConfigurationKey.LocalizationInstallationLanguage, Value = ((int)request.DefaultLanguage).ToString(), Id = Guid.NewGuid(), DralaDexId = createdHorizon.Id });

                    // Committed before the seeding service runs; that service is handed the
                    // factory, not this context.
                    await horizonContext.CommitAsync();

                    var dataSeedingService = new DataSeedingService(contextFactory, logger, serviceProvider, null);
                    await dataSeedingService.SeedDataForHorizonAsync(createdHorizon.Id, request.Product);

                    // Set admin password
                    var adminUser = (await horizonContext.UserLoginRepository.GetAllByUsernameWithDefaultIdentityAndDomainController("admin", new DataQuery())).Data?.FirstOrDefault();
                    // Relies on seeding having created a user named admin.
                    adminUser.SetPassword(request.DefaultUserPassword);
                    await horizonContext.UserLoginRepository.EditAsync(adminUser);

                    // Fetches one organization type with the OurOrganization system code; Data[0]
                    // below requires seeding to have created it.
                    var foundOrgaType = await horizonContext.OrganizationTypesRepository.GetAllWithSystemCode(OrganizationTypeCode.OurOrganization, null, new DataQuery() { DataSourceRequest = new Kendo.Mvc.UI.DataSourceRequest() { Page = 1, PageSize = 1 } });

                    // Create organization name with the same name as the horizon
                    var newOrga = new Organization()
                    {
                        DralaDexId = horizonContext.DralaDexId,
                        Id = Guid.NewGuid(),
                        Name = request.Name,
                        OrganizationTypeId = foundOrgaType.Data[0].Id,
                        OrganizationType = foundOrgaType.Data[0],
                    };
                    await horizonContext.OrganizationsRepository.AddAsync(newOrga);

                    // The seeded URL is replaced only when the configuration row exists and the
                    // request's URL is not blank; otherwise the seeded value stays.
                    var apiBaseConfig = (await horizonContext.Configuration.GetByKey(ConfigurationKey.WebApiBaseURL)).Data.FirstOrDefault();
                    if (apiBaseConfig != null && !string.IsNullOrWhiteSpace(request.UrlWebApi))
                    {
                        // Should always be created, but adding a check here if needed
                        apiBaseConfig.Value = request.UrlWebApi;
                        await horizonContext.Configuration.EditAsync(apiBaseConfig);
                    }

                    await horizonContext.CommitAsync();

                    // Reloads the admin user after the commit and sets the same password again
                    // before the final commit.
                    adminUser = (await horizonContext.UserLoginRepository.GetAllByUsernameWithDefaultIdentityAndDomainController("admin", new DataQuery())).Data?.FirstOrDefault();
                    adminUser.SetPassword(request.DefaultUserPassword);
                    await horizonContext.UserLoginRepository.EditAsync(adminUser);

                    await horizonContext.CommitAsync();
                    // Enables the horizon's own copy only after all horizon data is committed.
                    await horizonContext.DralaDexRepository.EnableAsync(createdHorizon.Id);
                    horizonSeeded = true;
                }
            }
            catch (Exception e)
            {
                logger.LogError(e, $"Error when seeding data for user created horizon: {createdHorizon.Name}.");
                // Rethrown after logging. The finally block still runs, but horizonSeeded is
                // false, so the system record is not enabled.
                throw;
            }
            finally
            {
                if (horizonSeeded)
                {
                    // Edits the same entity instance that was added to the system context at the
                    // start.
                    createdHorizon.IsEnabled = true;
                    await systemContext.DralaDexRepository.EditAsync(createdHorizon);
                    await systemContext.CommitAsync();
                }
            }
            var commandResult = new CommandResult(createdHorizon.Id);
            return commandResult;
        }
    }
}
