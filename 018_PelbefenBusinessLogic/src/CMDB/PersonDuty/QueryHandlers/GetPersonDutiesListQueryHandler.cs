/*
 * Lists person duties by passing the whole query to the duty repository and mapping each returned
 * entity to PersonDutyDto. Unlike the absence list, no data access levels are fetched or passed,
 * so any filtering depends on the request and the repository alone.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PersonDuties;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.PersonDuty.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.PersonDuty;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonDuty.QueryHandlers
{
    public class GetPersonDutiesListQueryHandler : GetListQueryHandler<GetPersonDutiesListQuery, Domain.Entities.PersonDuties.PersonDuty>, IRequestHandler<GetPersonDutiesListQuery, ICommandResult>
    {
        private readonly ICallingUserService callingUserService;
        private readonly UserConditionalGroupService conditionalService;

        public GetPersonDutiesListQueryHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper, UserConditionalGroupService conditionalService)
            : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.conditionalService = conditionalService;
        }


        protected override IReadDAORepository<Domain.Entities.PersonDuties.PersonDuty> GetReadDAORepository()
        {
            // Serves inherited base members; Handle below calls the repository directly.
            return _context.PersonDutyRepository;
        }

        /// <summary>
        /// Overrides the base list handling, so the repository's request overload does all of the
        /// selection.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetPersonDutiesListQuery request, CancellationToken cancellationToken)
        {
            var dao = await _context.PersonDutyRepository.GetAllAsync(request);
            return new CommandResult(dao.Convert(x => mapper.Map<PersonDutyDto>(x)));
        }
    }
}
