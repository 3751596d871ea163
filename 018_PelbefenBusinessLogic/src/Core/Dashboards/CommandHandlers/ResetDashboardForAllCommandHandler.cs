/*
 * Copies a shared dashboard's widgets and issue categories onto the user dashboards that share its
 * DefaultCode. The source, loaded with its widgets and categories, must exist and have no
 * UserIdentityId, or NotFound is returned. Candidates are found by DefaultCode, or by
 * SystemTypeCode when the source has none, then filtered to a matching DefaultCode. Each one is
 * reloaded, its widgets replaced by freshly mapped copies and its category links removed and
 * re-added, and a single commit at the end saves the whole batch.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Http;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Dashboards.Commands;
using Pelbefen.Web.DTO.Core.Dashboards;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.Dashboards;


namespace Pelbefen.BusinessLogic.Core.Dashboards.CommandHandlers;

public class ResetDashboardForAllCommandHandler : UpdateCommandHandler<ResetDashboardForAllCommand, Dashboard>
{
        public ResetDashboardForAllCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override ICRUDDAORepository<Dashboard> GetCRUDDAORepository() => _context.DashboardRepository;
        public override async Task<ICommandResult> Handle(ResetDashboardForAllCommand request, CancellationToken cancellationToken)
        {
            var dao = await _context.DashboardRepository.GetAsync(request.Id, new DataQuery().AddWith("Widgets").AddWith("IssueCategories"));

            var dashboard = dao.Data.FirstOrDefault();
            // A dashboard tied to a user cannot be the source of a reset.
            if (dashboard == null || dashboard.UserIdentityId != null)
            {
                return new CommandResult() { CommandStatus = Pelbefen.Utilities.ResultStatus.NotFound };

            }
            List<Dashboard> toUpdate;
            if (dashboard.DefaultCode != null)
            {
                dao = await _context.DashboardRepository.GetAllWithUserByDefaultCode(dashboard.DefaultCode, new DataQuery());
                toUpdate = dao.Data;
            }
            else
            {
                dao = await _context.DashboardRepository.GetAllWithUserBySystemTypeCode(dashboard.SystemTypeCode, new DataQuery());
                toUpdate = dao.Data;
            }
            // When DefaultCode is null this keeps only dashboards of that system type whose
            // DefaultCode is also null.
            var dashboards =  toUpdate.Where(x => x.DefaultCode == dashboard.DefaultCode).ToList(); 
            foreach (var db in dashboards)
            {
                dao = await GetCRUDDAORepository().GetAsync(db.Id, new DataQuery().AddWith("Widgets").AddWith("IssueCategories")); // get again to attach
                var itemToUpdate = dao.Data[0];
                if (itemToUpdate.Widgets.Any())
                    itemToUpdate.Widgets.Clear();
                // DashboardId and DralaDexId come from the target, so each mapped widget belongs
                // to it rather than to the source dashboard.
                foreach (var w in dashboard.Widgets.ConvertAll(w =>
                {
                    var mappedWidget = mapper.Map<DashboardWidget>(w);
                    mappedWidget.Id = Guid.Empty; // Setting empty so it would create a new record
                    mappedWidget.DashboardId = itemToUpdate.Id;
                    mappedWidget.DralaDexId = itemToUpdate.DralaDexId;
                    return mappedWidget;
                }))
                {
                    itemToUpdate.Widgets.Add(w);
                }

                // The old links are copied out before the collection is cleared, because their Ids
                // are needed after EditAsync to delete the rows through DashboardIssueCategory.
                var categoriesToRemove = itemToUpdate.IssueCategories?.ToList();
                if (itemToUpdate.IssueCategories.Any())
                    itemToUpdate.IssueCategories.Clear();
                await GetCRUDDAORepository().EditAsync(itemToUpdate);

                if (dashboard.IssueCategories != null)
                {
                    //remove to beaccessible for this user and tenant 
                    if (categoriesToRemove != null)
                    {
                        foreach (var toRemove in categoriesToRemove)
                        {
                            await _context.DashboardIssueCategory.RemoveAsync(toRemove.Id);
                        }
                    }

                    //adding new 
                    itemToUpdate.IssueCategories = dashboard.IssueCategories.ConvertAll(w => new DashboardIssueCategory()
                    {
                        Id = Guid.NewGuid(),
                        DashboardId = itemToUpdate.Id,
                        DralaDexId = itemToUpdate.DralaDexId,
                        IssueCategoryId = w.IssueCategoryId
                    }); 
                    // New links get fresh Guids and the target's DralaDexId, and are added
                    // directly through DashboardIssueCategory rather than through the dashboard
                    // edit.
                    foreach (var ic in itemToUpdate.IssueCategories)
                    {
                        await _context.DashboardIssueCategory.AddAsync(ic);
                    }
                }
            }

            // Nothing is committed per dashboard; this one commit saves every widget replacement,
            // link removal and link addition together.
            await _context.CommitAsync();
            return new CommandResult { CommandStatus = Pelbefen.Utilities.ResultStatus.OK };

        }
}
