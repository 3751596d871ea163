/*
 * Deletes a dashboard, with guards around templates. The two protected system templates,
 * identified by their DefaultCode and having no user identity, are refused with
 * UnprocessableEntity. If a user's copy of a coded dashboard has a matching template for the
 * caller's role, it is deleted through the base handler and the reply says it will be restored
 * from that template. Every other case is passed to the base delete and its result is returned.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Dashboards.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.Dashboards.CommandHandlers;

internal class DeleteDashboardCommandHandler : DeleteCommandHandler<DeleteDashboardCommand, Dashboard>
{
    /// <summary>
    /// Tells the handler whether the caller is an agent, which decides which template lookup
    /// applies.
    /// </summary>
    private readonly ICallingUserService userService;

    public DeleteDashboardCommandHandler(DAOContext context, IMapper mapper, ICallingUserService userService) : base(context, mapper)
    {
        this.userService = userService;
    }

    protected override ICRUDDAORepository<Dashboard> GetCRUDDAORepository()
    {
        return _context.DashboardRepository;
    }
    public override async Task<ICommandResult> Handle(DeleteDashboardCommand request, CancellationToken cancellationToken)
    {
        var dashboardForDelete = (await _context.DashboardRepository.GetAsync(request.Id)).Data.FirstOrDefault();
        // If the dashboard is not found, both comparisons are false and the request falls through
        // to the base delete.
        if (dashboardForDelete?.DefaultCode == Pelbefen.Shared.DashboardDefaultCode.DocumentDetailsDefaultAgent || 
            dashboardForDelete?.DefaultCode == Pelbefen.Shared.DashboardDefaultCode.HelpdeskAnonymousDefaultUser)
        {
            // User-owned copies with these codes can still be deleted; only the templates
            // themselves are blocked.
            if (dashboardForDelete.UserIdentityId == null)
            {
                return new CommandResult(Pelbefen.Utilities.ResultStatus.UnprocessableEntity, "Cannot remove system dashboard template");
            }
        }
        if (dashboardForDelete?.UserIdentityId != null && dashboardForDelete.DefaultCode != null)
        {
            // The template lookup takes the caller's agent status, so the same DefaultCode can
            // resolve differently for agents and for other users.
            var templateDashboard = (await _context.DashboardRepository.GetTemplateByDefaultCode(dashboardForDelete.DefaultCode.Value, userService.UserIsAgent())).Data?.FirstOrDefault();
            if (templateDashboard != null)
            {
                // The base handler's result is not returned here. The caller receives OK with the
                // restore message instead.
                await base.Handle(request, cancellationToken);
                return new CommandResult(Pelbefen.Utilities.ResultStatus.OK, "Dashboard will be restored from a template");
            }
        }
        // Covers dashboards with no DefaultCode, dashboards with no user, and user copies that
        // have no template.
        var response = await base.Handle(request, cancellationToken);
        return response;
    }
}
