/*
 * Assigns a license inventory entry to an asset. Handle checks, in order, that the asset exists,
 * that the license inventory exists and that the asset's type code is workstation or mobile
 * device, and it returns NotFound or Conflict at the first failure. Only then does it read the two
 * display names and pass the command to InventoryLicensesService.AssignLicenses. A reached
 * assignment limit becomes Forbidden, and any other exception becomes InternalServerError with its
 * message. On success the handler returns the inventory id with a localized info message.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseInventory.CommandHandlers;

public class AssignLicenseToAssetCommandHandler : UpdateCommandHandler<AssignLicenseToAssetCommand, Domain.Entities.Licenses.LicenseInventory>
{
    private ICallingUserService callingUserService;
    private readonly Microsoft.Extensions.Localization.IStringLocalizer<SharedResource> localizer;

    /// <summary>
    /// Both services are fetched from the provider. The localizer supplies the Conflict, Forbidden
    /// and success texts, while the two NotFound texts stay unlocalized.
    /// </summary>
    public AssignLicenseToAssetCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
    {
        callingUserService = serviceProvider.GetService(typeof(ICallingUserService)) as ICallingUserService;
        localizer = serviceProvider.GetService<Microsoft.Extensions.Localization.IStringLocalizer<SharedResource>>();
    }

    protected override ICRUDDAORepository<Domain.Entities.Licenses.LicenseInventory> GetCRUDDAORepository()
    {
        return _context.LicenseInventoryRepository;
    }

    public override async Task<ICommandResult> Handle(AssignLicenseToAssetCommand request, CancellationToken cancellationToken)
    {
        bool assetExists = await _context.AssetRepository.Exists(request.AssetId);

        if (assetExists == false)
        {
            return new CommandResult(Utilities.ResultStatus.NotFound, "Asset with given Id does't exist!");
        }

        bool licenseInventoryExists = await _context.LicenseInventoryRepository.Exists(request.LicenseInventoryId);

        if (licenseInventoryExists == false)
        {
            return new CommandResult(Utilities.ResultStatus.NotFound, "License inventory with given Id does't exist!");
        }

        var typeCode = await _context.AssetRepository.GetAssetTypeSystemCodeByAssetId(request.AssetId);

        // A null type code is refused together with any code other than the two allowed ones, so
        // only workstations and mobile devices get past this check.
        if (typeCode is null || (typeCode != SystemAssetCITypeCode.Workstation && typeCode != SystemAssetCITypeCode.MobileDevice))
		{
            return new CommandResult(Utilities.ResultStatus.Conflict, localizer["Can't assign license to asset with type different than computer or mobile device!"].Value);
		}

		// The names are read before the assignment so that both the limit message in the catch
		// block and the success message can use them. Either name may be null, and string.Format
		// writes a null argument as empty text.
		string? licenseName = await _context.LicenseInventoryRepository.GetLicenseName(request.LicenseInventoryId);
		string? assetName = await _context.AssetRepository.GetAssetName(request.AssetId);

		try
        {
            var inventoryService = new InventoryLicensesService(_context, iss);
            await inventoryService.AssignLicenses(request);
		}
		catch (InventoryLicensesService.LicenseAssignmentLimitReachedException ex)
		{
            string message = string.Format(localizer["Unable to assign license {0} to {1} because the limit has been reached!"], licenseName, assetName);
			return new CommandResult(Utilities.ResultStatus.Forbidden, message);
		}
        catch (Exception ex)
        {
            return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
        }

		// The result data is the license inventory id, not the asset id.
		var assignedLicenseResult = new CommandResult(request.LicenseInventoryId);
		assignedLicenseResult.AddInfoMessage(field: "", message: string.Format(localizer["License {0} has been assigned to {1}."], licenseName, assetName));
        return assignedLicenseResult;
	}
}
