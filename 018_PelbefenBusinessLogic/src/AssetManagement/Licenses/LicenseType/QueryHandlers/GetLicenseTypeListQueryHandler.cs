/*
 * Returns the license type list through the generic GetListQueryHandler, contributing only
 * LicenseTypeRepository. The explicit MediatR IRequestHandler declaration ties the class to
 * GetLicenseTypeListQuery.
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
    public class GetLicenseTypeListQueryHandler : GetListQueryHandler<GetLicenseTypeListQuery, Domain.Entities.Licenses.LicenseType>, MediatR.IRequestHandler<GetLicenseTypeListQuery, ICommandResult>
    {
        public GetLicenseTypeListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Unlike the active-list handler, this class keeps the inherited Handle, so this
        /// repository is where the list is read from.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.Licenses.LicenseType> GetReadDAORepository()
        {
            return _context.LicenseTypeRepository;
        }
    }
}
