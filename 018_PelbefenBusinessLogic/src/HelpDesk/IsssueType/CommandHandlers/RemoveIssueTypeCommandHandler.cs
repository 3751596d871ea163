/*
 * Removes an issue type. It first loads the item and refuses system objects with a Conflict
 * result. Every other case is passed to the base delete handler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueType.CommandHandlers
{
    public class RemoveIssueTypeCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<RemoveIssueTypeCommand, Domain.Entities.HelpDdesk.IssueType>(context, mapper)
    {
        protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueType> GetCRUDDAORepository() => this._context.IssueTypeRepository;

        public async override Task<ICommandResult> Handle(RemoveIssueTypeCommand request, CancellationToken cancellationToken)
        {
            var item = await GetCRUDDAORepository().GetAsync(request.Id);
            // Only the first record returned for the id is checked for the IsSystemObject flag.
            if (item.Data.FirstOrDefault().IsSystemObject)
            {
                return new CommandResult(Pelbefen.Utilities.ResultStatus.Conflict, "Cannot remove system comment type");
            }
            // Non-system items go through the base handler's Handle with the same request and
            // token.
            return await base.Handle(request, cancellationToken);
        }
    }
}
