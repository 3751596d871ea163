/*
 * Updates a software product after checking that no other product already uses the requested name,
 * and returns Conflict with a localized message if one does. Unlike the license update handler,
 * nothing runs after base.Handle; its result is returned directly.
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
using Pelbefen.Web.DTO.CMDB.Licenses.SoftwareProduct.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.SoftwareProduct.CommandHandlers
{
    public class UpdateSoftwareProductCommandHandler :
        UpdateCommandHandler<UpdateSoftwareProductCommand, Domain.Entities.Licenses.SoftwareProduct>
    {
        private readonly IStringLocalizer<SharedResource> localizer;

        public UpdateSoftwareProductCommandHandler(
            DAOContext context,
            IMapper mapper, IStringLocalizer<SharedResource> localizer
            ) : base(context, mapper)
        {
            this.localizer = localizer;
        }

        protected override ICRUDDAORepository<Domain.Entities.Licenses.SoftwareProduct> GetCRUDDAORepository()
        {
            return this._context.SoftwareProductRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateSoftwareProductCommand request,
            CancellationToken cancellationToken)
        {
            // Passing request.Id alongside the name lets the record being edited be left out of
            // the comparison. Example: product 7 keeping its name "Visio" passes, while renaming
            // product 8 to "Visio" is rejected.
            if (await this._context.SoftwareProductRepository.ExistsByNameWithExcludingOne(request.Name,request.Id))
            {
                return new CommandResult(ResultStatus.Conflict, localizer["Software product with given name already exists!"].Value);
            }
            return await base.Handle(request, cancellationToken);
        }
    }
}
