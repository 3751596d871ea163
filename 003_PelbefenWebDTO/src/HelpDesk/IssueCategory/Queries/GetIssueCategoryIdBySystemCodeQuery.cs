/*
 * MediatR request carrying one SystemCode Guid, answered with an ICommandResult.
 */
using System;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries
{
    public class GetIssueCategoryIdBySystemCodeQuery: IRequest<ICommandResult>
    {
        public Guid SystemCode { get; set; }
    }
}
