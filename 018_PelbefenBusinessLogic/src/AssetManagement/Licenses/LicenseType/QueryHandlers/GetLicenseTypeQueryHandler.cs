/*
 * Serves GetLicenseTypeQuery by giving the generic GetQueryHandler the LicenseTypeRepository. All
 * other behaviour is inherited.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseType.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.LicenseType.QueryHandlers
{
    public class GetLicenseTypeQueryHandler : GetQueryHandler<GetLicenseTypeQuery, Domain.Entities.Licenses.LicenseType>
    {
        public GetLicenseTypeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The one extension point used here. Changing the returned repository changes where the
        /// lookup reads.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Licenses.LicenseType> GetReadDAORepository()
        {
            return this._context.LicenseTypeRepository;
        }
    }
}
