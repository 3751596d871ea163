/*
 * Handles a single-permit lookup. The generic GetQueryHandler base does all the work, and this
 * subclass only supplies the permit repository.
 */
using AutoMapper;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Queries;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationPermit.QueryHandlers
{
    public class GetCIRelationPermitQueryHandler : GetQueryHandler<GetCIRelationPermitQuery, Domain.Entities.CMDB.Relations.CIRelationPermit>
    {
        public GetCIRelationPermitQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base handler calls this to decide which repository to read the permit from.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelationPermit> GetReadDAORepository()
        {
            return this._context.CIRelationPermitRepository;
        }
    }
}
