/*
 * Rejects a license creation when the name is already taken, and otherwise passes the command to
 * the shared CreateCommandHandler. The base handler gets its repository from GetCRUDDAORepository.
 * Handle runs the name check first, so a duplicate name never reaches the base call.
 */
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
    public class CreateLicenseCommandHandler :
        CreateCommandHandler<CreateLicenseCommand, Domain.Entities.Licenses.License>
    {

        /// <summary>
        /// Localizer for the conflict message. The English text itself is the lookup key.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> localizer;

        public CreateLicenseCommandHandler(
            DAOContext context,
            IMapper mapper, IStringLocalizer<SharedResource> localizer) : base(context, mapper)
        {
            this.localizer = localizer;
        }

        protected override ICRUDDAORepository<Domain.Entities.Licenses.License> GetCRUDDAORepository()
        {
            return this._context.LicenseRepository;
        }

        public override async Task<ICommandResult> Handle(CreateLicenseCommand request,
            CancellationToken cancellationToken)
        {
            // Example: creating "Office" while a license named "Office" already exists returns
            // Conflict, and base.Handle is never called.
            if (await this._context.LicenseRepository.ExistsByName(request.Name))
            {
                return new CommandResult(ResultStatus.Conflict, localizer["License with given name already exists!"].Value);
            }
            return await base.Handle(request, cancellationToken);
        }
    }
}
