/*
 * Single-dashboard query handler. Loading and mapping come from the GetQueryHandler base class;
 * this class only supplies the dashboard repository through GetReadDAORepository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Web.DTO.CMDB.Dashboards.Queries;

namespace Pelbefen.BusinessLogic.Core.Dashboards.QueryHandlers;

public class GetDashboardQueryHandler : GetQueryHandler<GetDashboardQuery, Dashboard>
{
    public GetDashboardQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    protected override IReadDAORepository<Dashboard> GetReadDAORepository()
    {
        return _context.DashboardRepository;
    }
}
