/*
 * Single comment-type query adding nothing to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Queries;

public class GetIssueCommentTypeQuery : BaseQuery
{
   
}
