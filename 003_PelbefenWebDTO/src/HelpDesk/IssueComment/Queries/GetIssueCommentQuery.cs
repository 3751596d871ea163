/*
 * Single-comment query with no members of its own beyond BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueComment.Queries;

public class GetIssueCommentQuery : BaseQuery
{
   
}
