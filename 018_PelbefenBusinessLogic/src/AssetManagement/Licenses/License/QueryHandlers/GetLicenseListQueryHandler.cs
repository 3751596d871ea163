/*
 * Returns the license list by supplying LicenseRepository to the generic GetListQueryHandler. The
 * class also declares MediatR's IRequestHandler for GetLicenseListQuery explicitly, so the
 * mediator resolves it for that query type with an ICommandResult response.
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
    public class GetLicenseListQueryHandler : GetListQueryHandler<GetLicenseListQuery, Domain.Entities.Licenses.License>, MediatR.IRequestHandler<GetLicenseListQuery, ICommandResult>
    {
        public GetLicenseListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The repository the inherited list handling reads from.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Licenses.License> GetReadDAORepository()
        {
            return _context.LicenseRepository;
        }
    }
}
