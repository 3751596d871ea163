/*
 * Passes the SystemCode to IssueTypeRepository.GetIssueTypeIdBySystemCode. The result comes back
 * as a one-item list of nullable Guid, with status OK.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueType.QueryHandlers
{
    public class GetIssueTypeIdBySystemCodeQueryHandler : IRequestHandler<GetIssueTypeIdBySystemCodeQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetIssueTypeIdBySystemCodeQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetIssueTypeIdBySystemCodeQuery request, CancellationToken cancellationToken)
        {
            var id = await context.IssueTypeRepository.GetIssueTypeIdBySystemCode(request.SystemCode);

            // Because the list type is Guid?, a null id still comes back as a one-item list, and
            // the status is OK in every case.
            return new CommandResult
            {
                Data = new List<Guid?> { id },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
