/*
 * Creates a software product unless one with the same name already exists, in which case it
 * returns a Conflict result with a localized message. The name check runs in Handle before
 * base.Handle, so the shared CreateCommandHandler only sees commands whose name was free when
 * checked.
 */
using AutoMapper;

using Microsoft.Extensions.Localization;

using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.SoftwareProduct.CommandHandlers
{
    public class CreateSoftwareProductCommandHandler :
        CreateCommandHandler<CreateSoftwareProductCommand, Domain.Entities.Licenses.SoftwareProduct>
    {

        /// <summary>
        /// The lookup key is the English message, which IStringLocalizer also returns as the text
        /// when no resource matches.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> localizer;

        public CreateSoftwareProductCommandHandler(
            DAOContext context,
            IMapper mapper, IStringLocalizer<SharedResource> localizer) : base(context, mapper)
        {
            this.localizer = localizer;
        }

        protected override ICRUDDAORepository<Domain.Entities.Licenses.SoftwareProduct> GetCRUDDAORepository()
        {
            return this._context.SoftwareProductRepository;
        }

        public override async Task<ICommandResult> Handle(CreateSoftwareProductCommand request,
            CancellationToken cancellationToken)
        {
            // Example: a request named "Visio" when "Visio" is already stored stops here with
            // Conflict.
            if (await this._context.SoftwareProductRepository.ExistsByName(request.Name))
            {
                return new CommandResult(ResultStatus.Conflict, localizer["Software product with given name already exists!"].Value);
            }
            return await base.Handle(request, cancellationToken);
        }
    }
}
