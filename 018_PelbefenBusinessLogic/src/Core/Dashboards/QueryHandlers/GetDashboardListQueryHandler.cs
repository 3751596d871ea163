/*
 * Answers a dashboard list query by choosing one repository query from the request flags.
 * RemoveNotPermittedViews then trims the result. Each remaining entity is mapped to a
 * DashboardDto, and its widget definition titles are translated into the context's user language.
 * The filter and the translation run the same way whichever query was chosen.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Web.DTO.CMDB.Dashboards.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Dashboards;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.Dashboards.QueryHandlers
{
    public class GetDashboardListQueryHandler : GetListQueryHandler<GetDashboardListQuery, Dashboard, DashboardDto>, IRequestHandler<GetDashboardListQuery, ICommandResult>
    {
        /// <summary>
        /// Provides the caller's identity and permission checks, used both by the OnlyMine branch
        /// and by RemoveNotPermittedViews.
        /// </summary>
        private readonly ICallingUserService userService;

        public GetDashboardListQueryHandler(DAOContext context, ICallingUserService userService, IMapper mapper)
            : base(context, mapper)
        {
            this.userService = userService;
        }

        protected override IReadDAORepository<Dashboard> GetReadDAORepository()
        {
            return _context.DashboardRepository;
        }

        public async override Task<ICommandResult> Handle(GetDashboardListQuery request, CancellationToken cancellationToken)
        {
            DataAccessResult<Dashboard> daoResult;
            // The flags are checked in priority order: OnlyMine, DefaultUser, DefaultAgent,
            // DefaultCode, then an unfiltered list. The first true flag wins. For example,
            // OnlyMine and DefaultAgent both set gives only the user's own dashboards.
            if (request.OnlyMine)
            {
                // Callers with FullAccessToManage get the default dashboards together with their
                // own; everyone else gets only their own.
                if (await userService.UserHasPermissionAsync((int)Shared.PermissionCode.FullAccessToManage, _context))
                {
                    daoResult = await _context.DashboardRepository.GetAllDefaultAndForUserIdentity(userService.IdentityId.Value, request.Module, request.SystemTypeCode, request);
                }
                else
                {
                    daoResult = await _context.DashboardRepository.GetAllForUserIdentity(userService.IdentityId.Value, request.Module, request.SystemTypeCode, request);
                }
            }
            else if (request.DefaultUser)
            {
                if (request.DefaultCode.HasValue)
                {
                    daoResult = await _context.DashboardRepository.GetAllForUserByDefaultCode(request.Module, request.DefaultCode, request);
                }
                else
                {
                    daoResult = await _context.DashboardRepository.GetAllForUser(request.Module, request.SystemTypeCode, request);
                }
            }
            else if (request.DefaultAgent)
            {
                if (request.DefaultCode.HasValue)
                {
                    daoResult = await _context.DashboardRepository.GetAllForAgentByDefaultCode(request.Module, request.DefaultCode.Value, request);
                }
                else
                {
                    daoResult = await _context.DashboardRepository.GetAllForAgent(request.Module, request.SystemTypeCode, request);
                }
            }
            else if (request.DefaultCode.HasValue)
            {
                daoResult = await _context.DashboardRepository.GetAllByDefaultCode(request.Module, request.DefaultCode, request);
            }
            else
            {
                // With no flags set, the generic repository query runs with the request itself as
                // the data query.
                daoResult = await GetReadDAORepository().GetAllAsync(request);
            }

            daoResult = await RemoveNotPermittedViews(daoResult, request);

            var result = new CommandResult(
                daoResult.Convert(
                    x =>
                    {
                        var view = mapper.Map<DashboardDto>(x);
                        // The translated title is read from the source entity's widget with the
                        // same Id, through its Title's GetText for UserLanguage. A missing
                        // Definition or Title on the entity leaves TitleTranslated null.
                        if (view.Widgets!=null)
                        {
                            foreach (var widget in view.Widgets)
                            {
                                if (widget.Definition!=null)
                                {
                                    widget.Definition.TitleTranslated = x.Widgets.First(c => c.Id == widget.Id).Definition?.Title?.GetText(_context.UserLanguage);
                                }
                            }
                        }
                        return view;                        
                    })
            );
            return result;
        }

        /// <summary>
        /// Removes dashboards in place from uiViewDefinitions.Data, then wraps that same list in a
        /// new DataAccessResult. Only Data is carried into the returned result.
        /// </summary>
        public async Task<DataAccessResult<Dashboard>> RemoveNotPermittedViews(DataAccessResult<Dashboard> uiViewDefinitions, GetDashboardListQuery request)
        {
            // Callers with FullAccessToManage see every dashboard, and the list is returned
            // untouched.
            if (!await userService.UserHasPermissionAsync((int)Shared.PermissionCode.FullAccessToManage, _context))
            {
                var userGroups = await _context.UserConcreteGroupRepository.GetAllIdsByUserIdentityAsync(userService.IdentityId.GetValueOrDefault());
                // The groups are loaded with the public dashboards so that the group check below
                // can read UserConditionalGroups.
                var allTemplates = await _context.DashboardRepository.GetAllPublic(request.Module, request.SystemTypeCode, new Pelbefen.Utilities.DataQueries.DataQuery().AddWith(nameof(Dashboard.UserConditionalGroups)));
                
                // A template is hidden when it has no user identity, has at least one group, and
                // none of its groups is one of the caller's. For example, with groups {A, B}, a
                // caller in B keeps it and a caller only in C loses it. Templates with no groups
                // stay visible to everyone.
                var filteredTemplates = allTemplates.Data
                                        .Where(x => !x.UserIdentityId.HasValue)
                                        .Where(x => (x.UserConditionalGroups.Any() && !x.UserConditionalGroups.Any(ug => userGroups.Contains(ug.UserConditionalGroupId))))
                                        .ToList();
                                        

                // Removes every listed dashboard whose DefaultCode matches a hidden template,
                // including users' own copies. Dashboards without a DefaultCode are never removed.
                uiViewDefinitions.Data.RemoveAll(x => x.DefaultCode != null &&
                                                      filteredTemplates.Any(ft => ft.DefaultCode == x.DefaultCode));
            }
            return new DataAccessResult<Dashboard>(uiViewDefinitions.Data);
        }
    }
}
