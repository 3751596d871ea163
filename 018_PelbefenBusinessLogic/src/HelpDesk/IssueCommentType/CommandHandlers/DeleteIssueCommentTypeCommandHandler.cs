/*
 * Deletes an issue comment type only after two checks pass: the row must exist and must have no
 * SystemCode. A missing row returns NotFound. A row with any SystemCode returns Conflict, which
 * keeps system-defined types from being removed. Only then does control pass to the base delete
 * handler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Commands;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentType.CommandHandlers
{
    internal class DeleteIssueCommentTypeCommandHandler : DeleteCommandHandler<DeleteIssueCommentTypeCommand, Domain.Entities.HelpDesk.IssueCommentType>
    {
        public DeleteIssueCommentTypeCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.IssueCommentType> GetCRUDDAORepository()
        {
            return _context.IssueCommentTypeRepository;
        }

        public override async Task<ICommandResult> Handle(DeleteIssueCommentTypeCommand request, CancellationToken cancellationToken)
        {
            var readResult = await GetCRUDDAORepository().GetAsync(request.Id);
            // The lookup by id returns a collection and only its first item is used; an empty
            // result means NotFound.
            var dbItem = readResult.Data.FirstOrDefault();
            if (dbItem == null)
                return new CommandResult(Utilities.ResultStatus.NotFound);
            // Any non-null SystemCode blocks the delete, whatever its value.
            if (dbItem.SystemCode is not null)
                return new CommandResult(Utilities.ResultStatus.Conflict, "Cannot remove system comment type");

            return await base.Handle(request, cancellationToken);
        }
    }
}
