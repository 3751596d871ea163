/*
 * Returns a single person absence through the generic get-by-id handler, which reads from the
 * absence repository supplied by GetReadDAORepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Queries;

namespace Pelbefen.BusinessLogic.CMDB.PersonAbsence.QueryHandlers
{
    public class GetPersonAbsenceQueryHandler : GetQueryHandler<GetPersonAbsenceQuery, Domain.Entities.PersonAbsences.PersonAbsence>
    {
        public GetPersonAbsenceQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }


        /// <summary>
        /// Reading and mapping happen in the base handler; this override only selects the
        /// repository.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.PersonAbsences.PersonAbsence> GetReadDAORepository()
        {
            return _context.PersonAbsenceRepository;
        }
    }
}
