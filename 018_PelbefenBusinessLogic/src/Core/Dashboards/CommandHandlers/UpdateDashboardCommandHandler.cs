/*
 * Updates a dashboard's name, flags, owner, widgets, user conditional groups and issue categories
 * in one commit. The dashboard is loaded with its widgets, groups and categories; if none is
 * found, the empty result is returned as it is. When the request names a user, group and category
 * changes are dropped, and marking it default clears IsDefault on that user's other dashboards
 * that have no categories. Widgets and categories are replaced wholesale rather than merged, and
 * the updated dashboard is returned in the same result it was loaded into.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.Dashboards;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.Dashboards.Commands;
using DataAccessResult = Pelbefen.DataAccess.Core.Helpers.DataAccessResult<Pelbefen.Domain.Entities.Dashboards.Dashboard>;

namespace Pelbefen.BusinessLogic.Core.Dashboards.CommandHandlers;

internal class UpdateDashboardCommandHandler : UpdateCommandHandler<UpdateDashboardCommand, Dashboard>
{
        public UpdateDashboardCommandHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Dashboard> GetCRUDDAORepository() => _context.DashboardRepository;
        /// <summary>
        /// Declared as the base update handler's extra include; the overridden Handle below builds
        /// its own include list instead.
        /// </summary>
        protected override IEnumerable<string> AdditionalIncludes => new List<string> { "Widgets", };

        public override async Task<ICommandResult> Handle(UpdateDashboardCommand request, CancellationToken cancellationToken)
        {
            var query = new DataQuery()
            {
                With = new List<string>
                {
                    "Widgets",
                    "UserConditionalGroups",
                    "IssueCategories"
                }
            };

            // Nulling these ids makes the group and category blocks below skip entirely, so a
            // user-owned dashboard's existing links are left as they are.
            if (request.UserIdentityId != null)
            {
                request.UserConditionalGroupIds = null;
                request.IssueCategoriesIds = null;
            }

            var dao = await GetCRUDDAORepository().GetAsync(request.Id, query);

            if (dao.Data.Count == 0)
                return new CommandResult(dao);

            // UserIdentityId is copied even when null, so every update either sets or clears the
            // owner.
            dao.Data[0].Name = request.Name;
            dao.Data[0].Description = request.Description;
            dao.Data[0].UserIdentityId = request.UserIdentityId;
            dao.Data[0].IsDefault = request.IsDefault;
            dao.Data[0].IsAgent = request.IsAgent;
            dao.Data[0].IsUser = request.IsUser;

            // A null Widgets list leaves widgets untouched, while an empty list clears them all;
            // each new widget takes this dashboard's Id and DralaDexId.
            if (request.Widgets != null)
            {
                if (dao.Data[0].Widgets.Any())
                    dao.Data[0].Widgets.Clear();
                foreach (var w in request.Widgets.ConvertAll(w =>
                {
                    var mappedWidget = mapper.Map<DashboardWidget>(w);
                    mappedWidget.Id = Guid.Empty;// Setting empty so it would create a new record
                    mappedWidget.DashboardId = dao.Data[0].Id;
                    mappedWidget.DralaDexId = dao.Data[0].DralaDexId;
                    return mappedWidget;
                }))
                {
                    dao.Data[0].Widgets.Add(w);
                }
            }
            if(request.IsDefault==true && request.UserIdentityId != null)
            {
                // This list can include the dashboard being updated; it is skipped here and edited
                // below.
                var dashboards = (await _context.DashboardRepository.GetAllForUserIdentity((Guid)request.UserIdentityId, request.Module, request.SystemTypeCode, new DataQuery())).Data;
                foreach (var dashboard in dashboards)
                {
                    // Dashboards that have issue categories keep their default flag; only
                    // category-free ones are demoted.
                    if (dashboard.Id != dao.Data[0].Id && (dashboard.IssueCategories == null || !dashboard.IssueCategories.Any()))
                    {
                       
                        dashboard.IsDefault = false;
                        await _context.DashboardRepository.EditAsync(dashboard);
                       
                    }
                }
            }
        
            if (request.UserConditionalGroupIds != null)
            {
                // Groups are replaced by assigning a new list, and each link takes the context's
                // DralaDexId rather than the dashboard's.
                dao.Data[0].UserConditionalGroups = request.UserConditionalGroupIds?.ConvertAll(x => new DashboardUserConditionalGroup
                {
                    DashboardId = dao.Data[0].Id,
                    UserConditionalGroupId = x,
                    DralaDexId = _context.DralaDexId
                });
            }

            // The current links are copied before clearing so their rows can be deleted by Id
            // after EditAsync.
            var categoriesToRemove = dao.Data[0].IssueCategories?.ToList();

            if (request.IssueCategoriesIds != null)
            {
                dao.Data[0].IssueCategories?.Clear();
            }


            await GetCRUDDAORepository().EditAsync(dao.Data[0]);

            if (request.IssueCategoriesIds != null)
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
                dao.Data[0].IssueCategories = request.IssueCategoriesIds?.ConvertAll(x => new DashboardIssueCategory
                {
                    Id=Guid.NewGuid(),
                    DashboardId = dao.Data[0].Id,
                    IssueCategoryId = x,
                    DralaDexId = _context.DralaDexId
                });
                if(dao.Data[0].IssueCategories != null)
                {
                    foreach (var toAdd in dao.Data[0].IssueCategories)
                    {
                        await _context.DashboardIssueCategory.AddAsync(toAdd);
                    }
                }
            }

            // This single commit saves everything above, including the other dashboards' default
            // flags and the category rows.
            await _context.CommitAsync();

            return new CommandResult(dao);

        }
}
