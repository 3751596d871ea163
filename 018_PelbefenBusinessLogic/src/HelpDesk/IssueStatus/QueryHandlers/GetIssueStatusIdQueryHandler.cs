/*
 * Looks up an issue status id by system code through the status repository. The result is always
 * returned with OK status, and the id is wrapped in a single-element list.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueStatus.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueStatus.QueryHandlers
{
   public class GetIssueStatusIdQueryHandler(DAOContext context) : IRequestHandler<GetIssueStatusIdQuery, ICommandResult>
   {
        private readonly DAOContext context = context;

        public async Task<ICommandResult> Handle(GetIssueStatusIdQuery request, CancellationToken cancellationToken)
        {
            var issueStatusId = await context.IssueStatusRepository.GetIssueStatusIdByCode(request.SystemCode);
            // The list holds exactly one entry, and because its element type is Guid?, that entry
            // can be null.
            return new CommandResult { CommandStatus = Pelbefen.Utilities.ResultStatus.OK, Data = new List<Guid?> { issueStatusId } };
        }
   }
}
