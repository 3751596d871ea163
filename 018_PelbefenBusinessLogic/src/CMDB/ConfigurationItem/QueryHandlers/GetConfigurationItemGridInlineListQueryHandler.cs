/*
 * Serves configuration item grids: it fetches a page of items filtered by access level and
 * optional type hierarchy, then attaches display styles to the result. Styles are computed after
 * the data query, because they depend on the ids of the items actually returned. Both results are
 * then combined into one command result.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers
{
    public class GetConfigurationItemGridInlineListQueryHandler : IRequestHandler<GetConfigurationItemGridInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;

        public GetConfigurationItemGridInlineListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }
        public async Task<ICommandResult> Handle(GetConfigurationItemGridInlineListQuery request, CancellationToken cancellationToken)
        {
            // The request's ForSelection value decides which access levels apply.
            List<ConfigurationItemDataAccessLevel> accessLevels = await conditionalService.GetConfigurationItemDataAccessLevel(request.ForSelection);
            // A hierarchy root replaces CiTypeIds with its descendants' ids plus its own id at the
            // end, as in the list-data handler.
            if (request.HierarchyCITypeId != null)
                request.CiTypeIds = context.AssetCITypesRepository.GetChildsRecuresive((Guid)request.HierarchyCITypeId).Data.Select(c => c.Id).Append((Guid)request.HierarchyCITypeId).ToList();

            var result = await context.ConfigurationItemRepository.GetAllForGridAsync(request, userService.UserId, accessLevels);

            //Get styles
            var businessObject = BusinessObjectType.ConfigurationItem;
            // UI item templates are loaded for the configuration item business object, passing
            // null and an empty DataQuery so the list is not narrowed.
            var templates = (await context.UIItemTemplates.GetAllByBusinessObject(businessObject, null, new DataQuery())).Data;

            // Styles are computed only for the ids on the returned page, so items outside the page
            // get no style entries.
            var styles = await context.ConfigurationItemRepository.GetItemStyles(templates, result.Data.Select(x => x.Id));

            var commandResult = new CommandResult(result);

            // Styles go in a separate property of the command result, beside the data and not
            // inside each row.
            commandResult.Styles = styles;
            return commandResult;

        }
    }

}
