/*
 * Serves single schedule definition reads by giving the inherited GetQueryHandler the context's
 * ScheduleDefinition repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Schedule;
using Pelbefen.Web.DTO.CMDB.ScheduleDefinition.Queries;

namespace Pelbefen.BusinessLogic.CMDB.ScheduleDefinition.QueryHandlers;

public class GetScheduleDefinitionQueryHandler : GetQueryHandler<GetScheduleDefinitionQuery, Domain.Entities.Core.Schedule.ScheduleDefinition>
{
    public GetScheduleDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) {}

    protected override IReadDAORepository<Domain.Entities.Core.Schedule.ScheduleDefinition> GetReadDAORepository()
        => _context.ScheduleDefinition;
}
