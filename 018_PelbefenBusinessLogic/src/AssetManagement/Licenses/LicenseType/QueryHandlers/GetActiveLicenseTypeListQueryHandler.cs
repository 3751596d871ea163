/*
 * Returns license types from GetActiveWithSelected, passing the request's SelectedLicenseTypeId,
 * then maps each entity to LicenseTypeDto with AutoMapper before wrapping the result. Because
 * Handle is overridden, the inherited list logic is bypassed and the repository is read directly
 * from _context.
 */
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseType.QueryHandlers
{
    public class GetActiveLicenseTypeListQueryHandler : GetListQueryHandler<GetActiveLicenseTypeListQuery, Domain.Entities.Licenses.LicenseType>, MediatR.IRequestHandler<GetActiveLicenseTypeListQuery, ICommandResult>
    {
        public GetActiveLicenseTypeListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Licenses.LicenseType> GetReadDAORepository()
        {
            return _context.LicenseTypeRepository;
        }

        public override async Task<ICommandResult> Handle(GetActiveLicenseTypeListQuery request, CancellationToken cancellationToken)
        {
            // The selected id is forwarded as it is. How an unknown id is treated is up to the
            // repository.
            DataAccess.Core.Helpers.DataAccessResult<Domain.Entities.Licenses.LicenseType> licenseTypeList = await _context.LicenseTypeRepository.GetActiveWithSelected(request.SelectedLicenseTypeId);
            // Convert's return value is not kept. The same licenseTypeList object is then wrapped
            // in the CommandResult.
            licenseTypeList.Convert<LicenseTypeDto>(x => mapper.Map<LicenseTypeDto>(x));

            return new CommandResult(licenseTypeList);
        }
    }
}
