/*
 * Assigns a license inventory entry to a person. Handle returns NotFound when either the person id
 * or the license inventory id is unknown. It then reads the license name and the person's full
 * name and hands the command to InventoryLicensesService.AssignLicenses; unlike the asset variant,
 * it applies no type check to the target. The service's limit exception maps to Forbidden with a
 * localized message naming both sides, and any other exception maps to InternalServerError
 * carrying its message.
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
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using static Pelbefen.BusinessLogic.Services.AssetManagement.InventoryLicensesService;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseInventory.CommandHandlers;

public class AssignLicenseToPersonCommandHandler : UpdateCommandHandler<AssignLicenseToPersonCommand, Domain.Entities.Licenses.LicenseInventory>
{
	private readonly Microsoft.Extensions.Localization.IStringLocalizer<SharedResource> localizer;
	private ICallingUserService callingUserService;

    /// <summary>
    /// Services are resolved from the provider once per handler instance. The localizer backs only
    /// the Forbidden and success texts.
    /// </summary>
    public AssignLicenseToPersonCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
    {
        callingUserService = serviceProvider.GetService(typeof(ICallingUserService)) as ICallingUserService;
        localizer = serviceProvider.GetService<Microsoft.Extensions.Localization.IStringLocalizer<SharedResource>>();
    }

    protected override ICRUDDAORepository<Domain.Entities.Licenses.LicenseInventory> GetCRUDDAORepository()
    {
        return _context.LicenseInventoryRepository;
    }

    public override async Task<ICommandResult> Handle(AssignLicenseToPersonCommand request, CancellationToken cancellationToken)
    {
        // The person is checked before the license, so when both ids are unknown the caller sees
        // the person message.
        bool personExists = await _context.PersonDAORepository.Exists(request.PersonId);

        if (personExists == false)
        {
            return new CommandResult(Utilities.ResultStatus.NotFound, "Person with given Id does't exist!");
        }

        bool licenseInventoryExists = await _context.LicenseInventoryRepository.Exists(request.LicenseInventoryId);

        if (licenseInventoryExists == false)
        {
            return new CommandResult(Utilities.ResultStatus.NotFound, "License inventory with given Id does't exist!");
        }

        // The names are fetched ahead of the try block because the catch for the limit exception
        // needs them. A null name is written as empty text by string.Format.
        string? licenseName = await _context.LicenseInventoryRepository.GetLicenseName(request.LicenseInventoryId);
        string? personName = await _context.PersonDAORepository.GetPersonFullName(request.PersonId);

        try
        {
            var inventoryService = new InventoryLicensesService(_context, iss);
            await inventoryService.AssignLicenses(request);
        }
        catch (LicenseAssignmentLimitReachedException ex)
        {
            string message = string.Format(localizer["Unable to assign license {0} to {1} because the limit has been reached!"], licenseName, personName);
            return new CommandResult(Utilities.ResultStatus.Forbidden, message);
        }
        catch (Exception ex)
        {
            return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
        }

        // On success the result carries the license inventory id, and the info message is attached
        // with an empty field name.
        var assignedLicenseResult = new CommandResult(request.LicenseInventoryId);
        assignedLicenseResult.AddInfoMessage(field: "", message: string.Format(localizer["License {0} has been assigned to {1}."], licenseName, personName));
        return assignedLicenseResult;
	}
}
