/*
 * Updates a user group through the generic update handler, then spreads the change. The display
 * fields are settled the same way as on create, and the group's display name is written to
 * configuration items. All member role markings are synchronized, and the group is queued with the
 * help desk access service.
 */
using AutoMapper;
using Microsoft.Extensions.Localization;

using Microsoft.Extensions.Logging;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Core;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserGroups;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.UserGroup.Commands;

namespace Pelbefen.BusinessLogic.Core.UserGroup.CommandHandlers
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly.
    /// </summary>
    class UpdateUserGroupCommandHandler : UpdateCommandHandler<UpdateUserGroupCommand, Domain.Entities.UserGroups.UserGroup>
    {
        public UpdateUserGroupCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.UserGroups.UserGroup> GetCRUDDAORepository()
        {
            return _context.UserGroupRepository;
        }

        public async override Task<ICommandResult> Handle(UpdateUserGroupCommand request, CancellationToken cancellationToken)
        {
            request.DisplayName ??= request.Name;
            request.DisplayValue = string.IsNullOrEmpty(request.DisplayName) ? request.Name : request.DisplayName;
            ICommandResult result = await base.Handle(request, cancellationToken);
            // Passes DisplayName, not DisplayValue, so an empty DisplayName reaches the
            // configuration items as empty even though DisplayValue fell back to Name.
            await _context.ConfigurationItemRepository.EditCIUserGroupDisplayValue(request.Id, request.DisplayName);
            List<Guid> memberIds = await _context.UserGroupRepository.GetUserGroupMemberPersonIds(request.Id);
            PersonRoleMarkingService personRoleMarkingService = new PersonRoleMarkingService(_context);
            await personRoleMarkingService.Synchronize(memberIds);
            IssueUserAccessService helpdeskService = new IssueUserAccessService(_context);
            await helpdeskService.AddGroupToQueue(result.Id);
            return result;
        }
    }
}
