/*
 * MediatR request carrying a FullPath string and an IgnoreCase flag, which defaults to false. It
 * is answered with an ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries
{
    public class GetIssueCategoryIdByFullPathQuery
        : IRequest<ICommandResult>
    {
        public string FullPath { get; set; }
        public bool IgnoreCase { get; set; }
    }
}
