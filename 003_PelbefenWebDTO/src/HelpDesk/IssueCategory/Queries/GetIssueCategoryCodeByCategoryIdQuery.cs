/*
 * MediatR request carrying one IssueCategoryId, answered with an ICommandResult.
 */
using System;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries
{
    public class GetIssueCategoryCodeByCategoryIdQuery: IRequest<ICommandResult>
    {
        public Guid IssueCategoryId { get; set; }
    }
}
