/*
 * Finds the id of the issue category whose system code matches the request and returns it as a
 * one-element List<Guid?> with status OK. There is no input check, so a null or unknown code goes
 * to the repository as given, and a null id is still returned under OK.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;


namespace Pelbefen.BusinessLogic.HelpDesk.IssueCategory.QueryHandlers
{
    public class GetIssueCategoryIdBySystemCodeQueryHandler : IRequestHandler<GetIssueCategoryIdBySystemCodeQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetIssueCategoryIdBySystemCodeQueryHandler(DAOContext context)
        {
            this.context = context;
        }
        public async Task<ICommandResult> Handle(GetIssueCategoryIdBySystemCodeQuery request, CancellationToken cancellationToken)
        {
            var issueCategoryId = await context.IssueCategoryRepository.GetCategoryIdByCode(request.SystemCode);
            return new CommandResult
            {
                Data = new List<Guid?> { issueCategoryId },
                CommandStatus = ResultStatus.OK,

            };
        }
    }
}
