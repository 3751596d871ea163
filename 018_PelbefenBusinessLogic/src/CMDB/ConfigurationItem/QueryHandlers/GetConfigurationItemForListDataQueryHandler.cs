/*
 * Lists configuration items for list views after narrowing them by the caller's access levels, an
 * optional CI type hierarchy and two permission-form settings. Handle resolves access levels
 * first, then widens a hierarchy type into its full type-id set, then reads two configuration
 * flags. Finally it passes everything, with the calling user's id, to the repository's
 * GetAllForListAsync.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers
{
    public class GetConfigurationItemForListDataQueryHandler
     : GetListQueryHandler<GetConfigurationItemForListDataQuery, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>
    {
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService callingUserService;

        public GetConfigurationItemForListDataQueryHandler(DAOContext context, UserConditionalGroupService conditionalService, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.conditionalService = conditionalService;
            this.callingUserService = callingUserService;
        }

        protected override IReadDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem> GetReadDAORepository()
        {
            return _context.ConfigurationItemRepository;
        }
        public override async Task<ICommandResult> Handle(GetConfigurationItemForListDataQuery request, CancellationToken cancellationToken)
        {
            // Access levels are resolved with true as the argument. The grid handler passes the
            // request's ForSelection value instead.
            List<ConfigurationItemDataAccessLevel> accessLevels = await conditionalService.GetConfigurationItemDataAccessLevel(true);

            // When a hierarchy root is given, it overwrites any CITypeIds already on the request.
            // The new list holds the ids returned for the root's descendants, with the root itself
            // appended last. For example, if root A returns children B and C, the list becomes [B,
            // C, A].
            if (request.HierarchyCITypeId != null)
                request.CITypeIds = _context.AssetCITypesRepository.GetChildsRecuresive((Guid)request.HierarchyCITypeId).Data.Select(c => c.Id).Append((Guid)request.HierarchyCITypeId).ToList();

            // Both flags fall back to false when they are not set. They are read before the
            // repository call, which receives them as plain booleans.
            var onlyOwnedCiWhlieUpdatingPermission = await _context.Configuration.GetBoolValue(ConfigurationKey.ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled, false);
            var onlyNotOwnedCiForGrantingPermission = await _context.Configuration.GetBoolValue(ConfigurationKey.ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled, false);

            // The calling user's id comes from the calling-user service, not from the request.
            return new CommandResult(await _context.ConfigurationItemRepository.GetAllForListAsync(request, callingUserService.UserId, accessLevels, onlyOwnedCiWhlieUpdatingPermission, onlyNotOwnedCiForGrantingPermission));
        }
    }


}
