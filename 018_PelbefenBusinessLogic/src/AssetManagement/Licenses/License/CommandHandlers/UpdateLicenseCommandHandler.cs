/*
 * Updates a license after a name-uniqueness check and, when the name changes, calls the asset
 * repository to update the license name held for assets. The check and the old-name read happen
 * before base.Handle writes the update, and the asset call happens after it.
 */
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using Microsoft.Extensions.Localization;

using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Licenses.License.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.License.CommandHandlers
{
    public class UpdateLicenseCommandHandler :
        UpdateCommandHandler<UpdateLicenseCommand, Domain.Entities.Licenses.License>
    {
        private readonly IStringLocalizer<SharedResource> localizer;

        public UpdateLicenseCommandHandler(
            DAOContext context,
            IMapper mapper, IStringLocalizer<SharedResource> localizer
            ) : base(context, mapper)
        {
            this.localizer = localizer;
        }

        protected override ICRUDDAORepository<Domain.Entities.Licenses.License> GetCRUDDAORepository()
        {
            return this._context.LicenseRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateLicenseCommand request,
            CancellationToken cancellationToken)
        {
            // The license's own id is passed along with the name, so the record being edited can
            // be left out of the clash check.
            if (await this._context.LicenseRepository.ExistsByNameWithExcludingOne(request.Name,request.Id))
            {
                return new CommandResult(ResultStatus.Conflict, localizer["License with given name already exists!"].Value);
            }

            // This must be read before base.Handle, because afterwards the stored name would
            // already match the request. Example: stored "Office 2019" and requested "Office 2021"
            // give true.
            bool licenseNameChanged = (await this._context.LicenseRepository.GetLicenseName(request.Id)) != request.Name;

            Web.DTO.Common.Commands.ICommandResult result = await base.Handle(request, cancellationToken);

            if (licenseNameChanged)
            {
                // Receives only the license id, not the new name.
                await this._context.AssetRepository.UpdateAssetCILicenseName(request.Id);
            }

            return result;
        }
    }
}
