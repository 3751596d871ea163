/*
 * List query for issue attributes that adds no members to BaseListQuery.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueAttribute.Queries
{
    public class GetIssueAttributeListQuery
        : BaseListQuery
    {
        /// <summary>
        /// The constructor only chains to the base constructor.
        /// </summary>
        public GetIssueAttributeListQuery() : base()
        {
        }
    }
}
