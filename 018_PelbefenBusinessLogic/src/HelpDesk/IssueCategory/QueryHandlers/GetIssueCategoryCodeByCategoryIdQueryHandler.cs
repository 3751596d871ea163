/*
 * Resolves the category code for an issue category id and returns it wrapped in a one-element list
 * with status OK. A missing code is still reported as OK, as a list holding one null entry rather
 * than an empty list.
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
    public class GetIssueCategoryCodeByCategoryIdQueryHandler : IRequestHandler<GetIssueCategoryCodeByCategoryIdQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetIssueCategoryCodeByCategoryIdQueryHandler(DAOContext context)
        {
            this.context = context;
        }
        public async Task<ICommandResult> Handle(GetIssueCategoryCodeByCategoryIdQuery request, CancellationToken cancellationToken)
        {
            // The nullable Guid from the repository is not checked here.
            var issueCategoryCode = await context.IssueCategoryRepository.GetCategoryCodeById(request.IssueCategoryId);
            return new CommandResult
            {
                Data = new List<Guid?> { issueCategoryCode },
                CommandStatus = ResultStatus.OK,

            };
        }
    }
}
