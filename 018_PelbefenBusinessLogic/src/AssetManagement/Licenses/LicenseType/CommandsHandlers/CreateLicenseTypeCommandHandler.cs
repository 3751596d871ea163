/*
 * Creates a license type through the shared CreateCommandHandler, with LicenseTypeRepository as
 * the target. Handle is overridden but only awaits base.Handle, so behaviour matches the base
 * class. Unlike license and software product creation, there is no duplicate-name check here.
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
    public class CreateLicenseTypeCommandHandler : CreateCommandHandler<CreateLicenseTypeCommand, Domain.Entities.Licenses.LicenseType>
    {
        private readonly ICallingUserService callingUserService;
        private readonly TranslationService translationService;

        public CreateLicenseTypeCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.translationService = translationService;
        }

        /// <summary>
        /// Supplies the repository the base create handler writes through.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.Licenses.LicenseType> GetCRUDDAORepository()
        {
            return this._context.LicenseTypeRepository;
        }

        public override async Task<ICommandResult> Handle(CreateLicenseTypeCommand request,
            CancellationToken cancellationToken)
        {
            // Any validation added to this override must go before this line to run ahead of the
            // base create.
            return await base.Handle(request, cancellationToken);

        }
    }
}
