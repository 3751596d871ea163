/*
 * Deletes a configuration group together with everything beneath it. Handle refuses a group
 * without a parent as the root, then DeleteChildrenAsync walks the subtree depth first, removing
 * each group's configurations and then the group itself, and a single commit follows the whole
 * walk.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.ConfigurationGroups.Commands;

namespace Pelbefen.BusinessLogic.Settings.ConfigurationGroups.CommandHandlers
{
    public class DeleteConfigurationGroupCommandHandler : Common.Handlers.DeleteCommandHandler<DeleteConfigurationGroupCommand, ConfigurationGroup>
    {
        private readonly ICallingUserService callingUserService;

        public DeleteConfigurationGroupCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<ConfigurationGroup> GetCRUDDAORepository()
        {
            return _context.ConfigurationGroup;
        }

        public override async Task<ICommandResult> Handle(DeleteConfigurationGroupCommand request, CancellationToken cancellationToken)
        {
            // Indexing Data[0] throws when no group has this id.
            var model = (await _context.ConfigurationGroup.GetAsync(request.Id)).Data[0];
            if (model.ParentId == null)
            {
                return new CommandResult(ResultStatus.Forbidden, "Cannot remove root");
            }
            // Despite its name this also removes the requested group itself, as its last step.
            await DeleteChildrenAsync(request.Id);

            // Commits once, after the whole recursion has issued its removals.
            await _context.CommitAsync();
            return new CommandResult(request.Id);
        }

        /// <summary>
        /// Recursion order example: for group A with child B, which has child C, it removes C's
        /// configurations and then C, then B's configurations and B, then A's and A, so no group is
        /// removed before its descendants.
        /// </summary>
        private async Task DeleteChildrenAsync(Guid id)
        {
            var children = (await _context.ConfigurationGroup.GetByParentId(id)).Data;
            foreach (var child in children)
            {
                await DeleteChildrenAsync(child.Id);
            }

            var configurations = (await _context.Configuration.GetAllAsync(id)).Data;
            foreach (var configuration in configurations)
            {
                await _context.Configuration.RemoveAsync(configuration.Id);
            }

            // The group is removed only after its child groups and its configurations.
            await _context.ConfigurationGroup.RemoveAsync(id);
        }
    }
}
