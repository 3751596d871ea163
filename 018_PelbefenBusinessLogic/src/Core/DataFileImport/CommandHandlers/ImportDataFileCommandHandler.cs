/*
 * Runs the import of an uploaded data file by loading its import record and choosing an import
 * service from the record's module and business object. Most combinations build a dedicated
 * service and return its result at once. The asset case only assigns a service and reaches the
 * shared TryImport call at the end. Each service is created for this request with the
 * collaborators it needs, taken from the dependencies injected here.
 */
using Pelbefen.Shared.Common;
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.CMDB.Services;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.DataFileImport;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DataFileImport.Commands;
using Pelbefen.Web.DTO.Core.DataFileImport.Queries;

namespace Pelbefen.BusinessLogic.Core.DataFileImport.CommandHandlers;

public class ImportDataFileCommandHandler : IRequestHandler<ImportDataFileCommand, object>
{
    private readonly DAOContext context;
    private readonly IStringLocalizer<SharedResource> sharedLocalizer;
    private readonly IServiceProvider serviceProvider;
    /// <summary>
    /// Typed for the base import service so the same logger can be handed to every service
    /// constructor below.
    /// </summary>
    private ILogger<DataFileImportService> logger;
    private readonly AssetHistoryService assetHistoryService;
    private IMapper mapper;
    /// <summary>
    /// Passed to most import services, whereas serviceProvider goes only to the license inventory
    /// and relation importers.
    /// </summary>
    private readonly IServiceScopeFactory scopeFactory;

    public ImportDataFileCommandHandler(DAOContext context, ILogger<DataFileImportService> logger, AssetHistoryService assetHistoryService, IMapper mapper, IStringLocalizer<SharedResource> sharedLocalizer, IServiceProvider serviceProvider, IServiceScopeFactory scopeFactory)
    {
        this.context = context;
        this.logger = logger;
        this.assetHistoryService = assetHistoryService;
        this.mapper = mapper;
        this.sharedLocalizer = sharedLocalizer;
        this.serviceProvider = serviceProvider;
        this.scopeFactory = scopeFactory;
    }

    /// <summary>
    /// Returns object because each branch hands back whatever its import service produces, so
    /// callers get no common result type.
    /// </summary>
    public async Task<object> Handle(ImportDataFileCommand request, CancellationToken cancellationToken)
    {
        DataQuery dataQuery = new();
        // Builds the include path "ImportFile.FileRepository" so the record comes back with its
        // import file and that file's repository loaded.
        dataQuery = dataQuery.AddWith(nameof(Domain.Entities.DataFileImport.DataFileImport.ImportFile) + "." + nameof(Pelbefen.Domain.Entities.FileResource.FileRepository));

        // GetAsync returns a result whose Data holds the matches for the id, and FirstOrDefault
        // takes the single record or null.
        var item = (await context.DataFileImportRepository.GetAsync(request.DataFileImportId, dataQuery)).Data.FirstOrDefault();

        DataFileImportService importService = null;

        // Checked first and without returning, so asset imports fall through to the final
        // TryImport call using this service.
        if (item.Module == (int)MHModule.AssetManagement && item.BusinessObject == (int)BusinessObjectType.Asset)
        {
            importService = new AssetDataFileImportService(context, logger, assetHistoryService, scopeFactory);
        }
        else if (item.BusinessObject == (int)BusinessObjectType.Translation)
        {
            // Translations are matched on business object alone, whatever the module, and use
            // Import rather than TryImport.
            return await new TranslationImportService(context, logger).Import(request.DataFileImportId);
        }
        else if ((item.BusinessObject == (int)BusinessObjectType.ModelSpares || item.BusinessObject == (int)BusinessObjectType.CustomPDFTheme))
        {
            // Model spares and custom PDF themes share one dictionary importer, again regardless
            // of module. It is the only service that also receives the model id from the command.
            return await new DictionaryImportService(context, logger, mapper).Import(request.DataFileImportId, request.ModelId);
        }
        else if (item.Module == (int)MHModule.CMDB && item.BusinessObject == (int)BusinessObjectType.ConfigurationItem)
        {
            // From here on every branch requires both module and business object to match, so a
            // matching business object under a different module does not take the branch.
            return await new ConfigurationItemDataFileImportService(context, logger, scopeFactory).TryImport(request.DataFileImportId);
        }
        else if (item.Module == (int)MHModule.HelpDesk && item.BusinessObject == (int)BusinessObjectType.IssueCategory)
        {
            return await new IssueCategoryDataFileImportService(context, sharedLocalizer, logger, scopeFactory).TryImport(request.DataFileImportId);
        }

        else if (item.Module == (int)MHModule.Structures && item.BusinessObject == (int)BusinessObjectType.OrganizationalStructure)
        {
            return await new OrganizationalStructureDataFileImportService(context, sharedLocalizer, logger, scopeFactory).TryImport(request.DataFileImportId);
        }
        else if (item.Module == (int)MHModule.Structures && item.BusinessObject == (int)BusinessObjectType.LocationStructure)
        {
            return await new LocationStructureDataFileImportService(context, sharedLocalizer, logger, scopeFactory).TryImport(request.DataFileImportId);
        }
        else if (item.Module == (int)MHModule.AssetManagement && item.BusinessObject == (int)BusinessObjectType.LicenseInventory)
        {
            return await new LicenseInventoryDataFileImportService(context, serviceProvider, logger, scopeFactory).TryImport(request.DataFileImportId);
        }
        else if (item.Module == (int)MHModule.Structures && item.BusinessObject == (int)BusinessObjectType.UserGroup)
        {
            return await new UserGroupDataFileImportService(context, sharedLocalizer, logger, scopeFactory).TryImport(request.DataFileImportId);
        }
        else if (item.Module == (int)MHModule.CMDB && item.BusinessObject == (int)BusinessObjectType.CIRelation)
        {
            return await new ConfigurationItemRelationDataFileImportService(context, serviceProvider,sharedLocalizer, logger, scopeFactory).TryImport(request.DataFileImportId);
        }

        // Reached only for asset-management assets or for a combination no branch handles, in which case
        // importService is still null.
        return await importService.TryImport(request.DataFileImportId);
    }
}
