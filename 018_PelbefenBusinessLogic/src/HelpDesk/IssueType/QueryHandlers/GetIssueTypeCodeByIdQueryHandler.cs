/*
 * Passes the IssueTypeId to IssueTypeRepository.GetIssueTypeSystemCode. The Guid it returns comes
 * back as the only item of a list, with status OK.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueType.QueryHandlers
{
    public class GetIssueTypeCodeByIdQueryHandler : IRequestHandler<GetIssueTypeCodeByIdQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetIssueTypeCodeByIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetIssueTypeCodeByIdQuery request, CancellationToken cancellationToken)
        {
            var id = await context.IssueTypeRepository.GetIssueTypeSystemCode(request.IssueTypeId);

            // Status is always OK, and Data always holds exactly one Guid, whatever the repository
            // returned.
            return new CommandResult
            {
                Data = new List<Guid> { id },
                CommandStatus = Utilities.ResultStatus.OK
            };
        }
    }
}
