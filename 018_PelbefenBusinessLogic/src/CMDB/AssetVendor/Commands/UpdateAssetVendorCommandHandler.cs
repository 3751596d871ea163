/*
 * Updates an asset vendor, rejecting names that clash with another vendor and removing duplicate
 * model entries before the generic update runs. A failed name check returns UnprocessableEntity
 * with a localized message under "NameValidation". Otherwise the inherited update handler does the
 * work, with "Models" reported as an extra include.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Web.DTO.CMDB.AssetVendor.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetVendor.Commands
{
    public class UpdateAssetVendorCommandHandler : UpdateCommandHandler<UpdateAssetVendorCommand, Domain.Entities.AssetManagement.Assets.AssetVendor>
    {
        private readonly IStringLocalizer<SharedResource> localizer;

        public UpdateAssetVendorCommandHandler(DAOContext context,
            IMapper mapper,
            IStringLocalizer<SharedResource> localizer) : base(context, mapper)
        {
            this.localizer = localizer;
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.AssetVendor> GetCRUDDAORepository() => _context.AssetVendorRepository;
        /// <summary>
        /// Reports "Models" to the base update handler as an additional include. A new array is
        /// built each time the property is read.
        /// </summary>
        protected override IEnumerable<string>? AdditionalIncludes => new[] { "Models" };
        public override async Task<ICommandResult?> Handle(UpdateAssetVendorCommand request, CancellationToken cancellationToken)
        {
            // The result starts as UnprocessableEntity and is returned only when the name check
            // fails.
            CommandResult result = new CommandResult(Utilities.ResultStatus.UnprocessableEntity);
            bool anyValidationFailed = false;

            // Unlike the create handler, this passes the vendor's own Id along with the name.
            if (await _context.AssetVendorRepository.Exists(request.Name, request.Id))
            {
                anyValidationFailed = true;
                result.AddErrorMessage("NameValidation", localizer["Asset vendor with this name already exists!"].Value);
            }

            // Duplicate models are removed with the element type's default equality before the
            // request reaches the base handler.
            request.Models = request.Models.ToHashSet().ToList();


            if (anyValidationFailed) return result;

            // Reached only when no validation failed, so the inherited update receives the
            // deduplicated model list.
            return await base.Handle(request, cancellationToken);
        }
    }
}
