/*
 * MediatR request carrying an ExternalKey; sending it yields an ICommandResult from its handler.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries
{
    public class GetIssueCategoryByExternalKeyQuery
        : IRequest<ICommandResult>
    {
        public string ExternalKey { get; set; }
    }
}
