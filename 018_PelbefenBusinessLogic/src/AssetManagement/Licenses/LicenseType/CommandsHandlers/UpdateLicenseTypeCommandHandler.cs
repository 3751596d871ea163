/*
 * Updates a license type by handing the command to the shared UpdateCommandHandler, with
 * LicenseTypeRepository as the repository. The Handle override only awaits the base call. Unlike
 * the license and software product update handlers, it performs no name-uniqueness check before
 * saving.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseType.CommandsHandlers
{
    public class UpdateLicenseTypeCommandHandler :
        UpdateCommandHandler<UpdateLicenseTypeCommand, Domain.Entities.Licenses.LicenseType>
    {
        private readonly ICallingUserService callingUserService;
        private readonly TranslationService translationService;

        public UpdateLicenseTypeCommandHandler(
            DAOContext context,
            ICallingUserService callingUserService,
            IMapper mapper,TranslationService translationService) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.translationService = translationService;
        }

        /// <summary>
        /// Supplies the repository the base update handler works against.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.Licenses.LicenseType> GetCRUDDAORepository()
        {
            return this._context.LicenseTypeRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateLicenseTypeCommand request,
            CancellationToken cancellationToken)
        {
            // Checks that must run before the update belong above this line. The base result is
            // returned unchanged.
            return await base.Handle(request, cancellationToken);
        }
    }
}
