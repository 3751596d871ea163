/*
 * Creates an asset vendor after checking that its name is not taken, and removes duplicate entries
 * from the vendor's model list before saving. A failed check returns an UnprocessableEntity result
 * with a localized message under the "NameValidation" key. Otherwise the inherited create handler
 * does the saving.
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
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Web.DTO.CMDB.AssetVendor.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetVendor.Commands
{
    public class CreateAssetVendorCommandHandler : CreateCommandHandler<CreateAssetVendorCommand, Domain.Entities.AssetManagement.Assets.AssetVendor>
    {
        /// <summary>
        /// Supplies the localized text for the duplicate-name error.
        /// </summary>
        private readonly IStringLocalizer<SharedResource> localizer;

        public CreateAssetVendorCommandHandler(DAOContext context,
            IMapper mapper,
            IStringLocalizer<SharedResource> localizer) : base(context, mapper)
        {
            this.localizer = localizer;
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Assets.AssetVendor> GetCRUDDAORepository() => _context.AssetVendorRepository;

        public override async Task<ICommandResult?> Handle(CreateAssetVendorCommand request, CancellationToken cancellationToken)
        {
            // The result starts out as UnprocessableEntity and is returned only if a validation
            // fails. A passing request never uses it.
            CommandResult result = new CommandResult(Utilities.ResultStatus.UnprocessableEntity);
            bool anyValidationFailed = false;

            // Checks by name only, since a new vendor has no Id to exclude.
            if (await _context.AssetVendorRepository.Exists(request.Name))
            {
                anyValidationFailed = true;
                result.AddErrorMessage("NameValidation", localizer["Asset vendor with this name already exists!"].Value);
            }

            // ToHashSet uses the element type's default equality, so a list holding the same value
            // twice keeps it once.
            request.Models = request.Models.ToHashSet().ToList();
            if (anyValidationFailed) return result;

            return await base.Handle(request, cancellationToken);
        }
    }
}
