/*
 * Single-item category query that adds nothing to BaseQuery.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries
{
    public class GetIssueCategoryQuery
        : BaseQuery
    {
        /// <summary>
        /// The constructor only chains to the base constructor.
        /// </summary>
        public GetIssueCategoryQuery() : base()
        {
        }
    }
}
