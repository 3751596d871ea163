/*
 * Removes one configuration entry, found either by key within a configuration group or by id, and
 * then commits through the injected context. A missing keyed entry ends the call early with
 * NotFound, before any commit.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration.Commands;

namespace Pelbefen.BusinessLogic.Settings.Configuration.CommandHandlers
{
    internal class DeleteConfigurationCommandHandler : IRequestHandler<DeleteConfigurationCommand, ICommandResult>
    {
        private readonly DAOContext context;

        public DeleteConfigurationCommandHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(DeleteConfigurationCommand request, CancellationToken cancellationToken)
        {
            // A non-null Key takes precedence, and Id is then not used to find the entry.
            if (request.Key != null)
            {
                // If no entry matches the key and group, nothing is removed and NotFound is
                // returned.
                var data = await context.Configuration.GetByKey(request.Key, request.ConfigurationGroupId);
                // Only the first match is removed, even when several entries share the key and
                // group.
                var element = data.Data.FirstOrDefault();
                if (element == null)
                {
                    return new CommandResult(Utilities.ResultStatus.NotFound);
                }
                await context.Configuration.RemoveAsync(element.Id);
            }
            else
            {
                await context.Configuration.RemoveAsync(request.Id);
            }

            // Both branches reach this one commit, so either removal goes through it.
            await context.CommitAsync();
            // In the key branch this still returns request.Id, not element.Id.
            return new CommandResult(request.Id);
        }
    }
}
