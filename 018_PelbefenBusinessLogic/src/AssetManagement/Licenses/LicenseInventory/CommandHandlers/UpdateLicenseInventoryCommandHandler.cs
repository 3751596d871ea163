/*
 * Edits a license inventory entry by passing the command and an asset history service to
 * InventoryLicensesService.Edit. The service reports a quantity change blocked by existing
 * assignments with LicenseQuantityUpdatingException, which becomes a Forbidden result with a
 * localized message. Any other exception becomes InternalServerError with the exception text, and
 * success returns the edited id.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;

using static Pelbefen.BusinessLogic.Services.AssetManagement.InventoryLicensesService;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseInventory.CommandHandlers;

public class UpdateLicenseInventoryCommandHandler : UpdateCommandHandler<UpdateLicenseInventoryCommand, Domain.Entities.Licenses.LicenseInventory>
{
    private readonly AssetHistoryService assetHistoryService;
	private readonly Microsoft.Extensions.Localization.IStringLocalizer<SharedResource> localizer;

	/// <summary>
	/// The history service and the localizer are resolved from the provider. If AssetHistoryService
	/// is not registered, GetService returns null, the as-cast keeps that null, and the null is
	/// what Edit receives.
	/// </summary>
	public UpdateLicenseInventoryCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
    {
        assetHistoryService = serviceProvider.GetService(typeof(AssetHistoryService)) as AssetHistoryService;
        localizer = serviceProvider.GetService<Microsoft.Extensions.Localization.IStringLocalizer<SharedResource>>();
    }

    protected override ICRUDDAORepository<Domain.Entities.Licenses.LicenseInventory> GetCRUDDAORepository()
    {
        return _context.LicenseInventoryRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateLicenseInventoryCommand request, CancellationToken cancellationToken)
    {
        try
        {
            var inventoryService = new InventoryLicensesService(_context, iss);
            await inventoryService.Edit(request, assetHistoryService);
        }
        catch (LicenseQuantityUpdatingException ex)
        {
            // string.Format gets no arguments here, so the localized text is used without any
            // values filled in.
            string message = string.Format(localizer["Cannot update license quantity due to license assignment!"]);
			return new CommandResult(Utilities.ResultStatus.Forbidden, message);
		}
        catch (Exception ex)
        {
			return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
		}

        return new CommandResult(request.Id);
    }
}
