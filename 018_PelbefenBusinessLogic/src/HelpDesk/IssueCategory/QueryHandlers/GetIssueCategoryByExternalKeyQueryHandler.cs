/*
 * Looks up one issue category by its external key and returns the repository result's Data with
 * status OK. The handler does no validation and no error mapping, so any result the repository
 * returns, including empty data, is reported as OK.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;


namespace Pelbefen.BusinessLogic.HelpDesk.IssueCategory.QueryHandlers
{
    public class GetIssueCategoryByExternalKeyQueryHandler : IRequestHandler<GetIssueCategoryByExternalKeyQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetIssueCategoryByExternalKeyQueryHandler(DAOContext context)
        {
            this.context = context;
        }
        public async Task<ICommandResult> Handle(GetIssueCategoryByExternalKeyQuery request, CancellationToken cancellationToken)
        {
            var issueCategory = await context.IssueCategoryRepository.GetByExternalKey(request.ExternalKey);
            // The status is set to OK whether or not a category was found.
            return new CommandResult
            {
                Data = issueCategory.Data,
                CommandStatus = ResultStatus.OK,

            };
        }
    }
}
