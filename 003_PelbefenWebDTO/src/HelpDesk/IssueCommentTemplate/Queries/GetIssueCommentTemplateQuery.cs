/*
 * Single-template query adding no members to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Queries;

public class GetIssueCommentTemplateQuery : BaseQuery
{
   
}
