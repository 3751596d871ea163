/*
 * Creates a dashboard from a create command and saves it. When the new dashboard is a user's
 * default, it first clears the default flag on that user's dashboards for the same module and
 * system type. It then maps the request, fills in the id and DralaDexId, turns dashboards with no
 * user identity into templates, and attaches user-group and issue-category link rows. After
 * saving, it makes sure a public dashboard exists for the module and system type, adding an empty
 * one if none is found, and returns the new dashboard's id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Web.DTO.CMDB.Dashboards.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.Dashboards.CommandHandlers;

public class CreateDashboardCommandHandler : CreateCommandHandler<CreateDashboardCommand, Dashboard>
{
    public CreateDashboardCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }


    /// <summary>
    /// Points the generic base class at the dashboard repository.
    /// </summary>
    protected override ICRUDDAORepository<Dashboard> GetCRUDDAORepository()
    {
        return _context.DashboardRepository;
    }

    public override async Task<ICommandResult> Handle(CreateDashboardCommand request, CancellationToken cancellationToken)
    {
        // Both conditions are needed: a dashboard without a user identity never clears anyone's
        // defaults, even when it is marked IsDefault.
        if (request.IsDefault && request.UserIdentityId.HasValue)
        {
            var defaultDashboards = (await _context.DashboardRepository.GetAllForUserIdentity(request.UserIdentityId.Value, request.Module, request.SystemTypeCode, new Pelbefen.Utilities.DataQueries.DataQuery())).Data;
            // Every dashboard returned for the user is written back with IsDefault false, whether
            // or not it was a default before.
            foreach (var dataAccessResult in defaultDashboards)
            {
                dataAccessResult.IsDefault = false;
                await _context.DashboardRepository.EditAsync(dataAccessResult);
            }
        }
        var dao = mapper.Map<Dashboard>(request);
        // An id supplied by the mapper is kept. An id must exist here because both link
        // collections below copy dao.Id into DashboardId.
        if (dao.Id == Guid.Empty)
        {
            dao.Id = Guid.NewGuid();
        }
        dao.DralaDexId = _context.DralaDexId;
        // A dashboard with no user identity becomes a template with a fresh DefaultCode. The name
        // check ignores case: "Sales" becomes "Sales Template", while "My TEMPLATE board" stays as
        // it is.
        if (request.UserIdentityId == null)
        {
            dao.DefaultCode = Guid.NewGuid();
            if (!dao.Name.ToLower().Contains("template"))
            {
                dao.Name = dao.Name + " Template";
            }
        }

        // The null-conditional leaves the collection null, not empty, when no group ids are sent.
        // Each link row gets its own new Guid.
        dao.UserConditionalGroups = request.UserConditionalGroupIds?.ConvertAll(x => new DashboardUserConditionalGroup()
        {
            Id = Guid.NewGuid(),
            DashboardId = dao.Id,
            UserConditionalGroupId = x
        });

        // Unlike the group links, issue-category links also carry the dashboard's DralaDexId.
        dao.IssueCategories = request.IssueCategoriesIds?.ConvertAll(x => new DashboardIssueCategory()
        {
            Id = Guid.NewGuid(),
            DashboardId = dao.Id,
            IssueCategoryId = x,
            DralaDexId = dao.DralaDexId
        });

        await GetCRUDDAORepository().AddAsync(dao);
        await _context.CommitAsync();
        // Looks up the first public dashboard for this module and system type, with its widgets
        // loaded. This runs after the commit above.
        var defaultDashboard = (await _context.DashboardRepository.GetAllPublic(request.Module, request.SystemTypeCode, new Pelbefen.Utilities.DataQueries.DataQuery()
        {
            With = new System.Collections.Generic.List<string>() { nameof(Dashboard.Widgets) }
        })).Data.FirstOrDefault();
        if (defaultDashboard == null)
        {
            // The fallback default has no user and no widgets. It takes the request's name, or
            // "Default" when that name is null.
            defaultDashboard = new Dashboard()
            {
                Description = "Default created by System",
                UserIdentityId = null,
                Name = request.Name ?? "Default",
                Widgets = new System.Collections.Generic.List<DashboardWidget>(),
                Module = request.Module,
                SystemTypeCode = request.SystemTypeCode
            };
            await _context.DashboardRepository.AddAsync(defaultDashboard);
        }

        // This second commit saves the fallback default. The result still carries the new
        // dashboard's id, not the fallback's.
        await _context.CommitAsync();
        return new CommandResult(dao.Id);
    }
}
