/*
 * List query for category filter selection that adds nothing to BaseListQuery.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries
{
    public class GetIssueCategoryListForFilterSelectQuery : BaseListQuery
    {
    }
}
