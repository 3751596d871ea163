/*
 * Single-item query for a comment template condition that adds nothing to BaseQuery.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Queries
{
    public class GetIssueCommentTemplateConditionQuery
        : BaseQuery
    {
        /// <summary>
        /// The constructor only chains to the base constructor and does no setup of its own.
        /// </summary>
        public GetIssueCommentTemplateConditionQuery() : base()
        {
        }
    }
}
