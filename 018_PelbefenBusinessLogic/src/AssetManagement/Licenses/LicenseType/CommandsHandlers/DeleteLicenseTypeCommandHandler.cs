/*
 * Deletes a license type only when no license inventory entries refer to it. Otherwise it returns
 * a Conflict result carrying a localized warning. The inventory lookup goes through
 * LicenseInventoryRepository, while the delete itself is left to the base DeleteCommandHandler
 * using the repository from GetCRUDDAORepository.
 */
using AutoMapper;

using Microsoft.Extensions.Localization;

using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseType.CommandsHandlers
{
    public class
        DeleteLicenseTypeCommandHandler : DeleteCommandHandler<DeleteLicenseTypeCommand, Domain.Entities.Licenses.LicenseType>
    {
        private readonly ICallingUserService callingUserService;

        private readonly IStringLocalizer<SharedResource> localizer;

        public DeleteLicenseTypeCommandHandler(
            DAOContext context,
            ICallingUserService callingUserService,
            IMapper mapper, IStringLocalizer<SharedResource> localizer) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.localizer = localizer;
        }

        protected override ICRUDDAORepository<Domain.Entities.Licenses.LicenseType> GetCRUDDAORepository()
        {
            return this._context.LicenseTypeRepository;
        }

        public override async Task<ICommandResult> Handle(DeleteLicenseTypeCommand request,
            CancellationToken cancellationToken)
        {
            // A fresh DataQuery is passed, and a single returned entry is enough to block the
            // delete. Example: a type referenced by three inventory rows yields Conflict, and
            // base.Handle is never reached.
            if ((await this._context.LicenseInventoryRepository.GetAllForTypeAsync(request.Id, new DataQuery())).Data.Any())
            {
                CommandResult errorResult = new CommandResult { CommandStatus = ResultStatus.Conflict };
                // The status is set to Conflict, and the text goes in as a warning rather than an
                // error message.
                errorResult.AddWarningMessage(string.Empty, localizer["Cannot delete - associated licenses exist."]);
                return errorResult;
            }
            return await base.Handle(request, cancellationToken);
        }
    }
}
