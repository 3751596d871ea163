/*
 * Returns a single person duty through the generic get-by-id handler, which reads from the duty
 * repository supplied by GetReadDAORepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PersonDuties;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Queries;

namespace Pelbefen.BusinessLogic.CMDB.PersonDuty.QueryHandlers
{
    public class GetPersonDutyQueryHandler : GetQueryHandler<GetPersonDutyQuery, Domain.Entities.PersonDuties.PersonDuty>
    {
        public GetPersonDutyQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }


        /// <summary>
        /// Reading and mapping happen in the base handler; this override only selects the
        /// repository.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.PersonDuties.PersonDuty> GetReadDAORepository()
        {
            return _context.PersonDutyRepository;
        }
    }
}
