using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Schedule;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ScheduleDefinition.QueryHandlers
{
    /// <summary>
    /// Answers the schedule definition list query from the configuration item schedule repository,
    /// which receives the whole request, instead of using the inherited list logic.
    /// </summary>
    public class GetScheduleDefinitionsListQueryHandler : GetListQueryHandler<GetScheduleDefinitionsListQuery, Domain.Entities.Core.Schedule.ScheduleDefinition>,
        IRequestHandler<GetScheduleDefinitionsListQuery, ICommandResult>
    {
        /// <summary>
        /// Holds the same context that the base class keeps in _context.
        /// </summary>
        private readonly DAOContext context;
        public GetScheduleDefinitionsListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { this.context = context; }

        protected override IReadDAORepository<Domain.Entities.Core.Schedule.ScheduleDefinition> GetReadDAORepository() 
            => _context.ScheduleDefinition;

        /// <summary>
        /// This method is declared without override, and the class lists IRequestHandler itself.
        /// Calls made through that interface therefore land here.
        /// </summary>
        public async Task<ICommandResult> Handle(GetScheduleDefinitionsListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await context.ConfigurationItemScheduleRepository.GetAllAvailableToCIs(request));
        }
    }
}
