/*
 * Serves GetLicenseQuery by supplying LicenseRepository to the generic GetQueryHandler. No
 * behaviour is added here.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Web.DTO.CMDB.Licenses.License.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Licenses.License.QueryHandlers
{
    public class GetLicenseQueryHandler : GetQueryHandler<GetLicenseQuery, Domain.Entities.Licenses.License>
    {
        public GetLicenseQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The only override: it tells the inherited query handling which repository to read from.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Licenses.License> GetReadDAORepository()
        {
            return this._context.LicenseRepository;
        }
    }
}
