/*
 * Comment-type list query adding nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Queries;

public class GetIssueCommentTypesListQuery : BaseListQuery
{
}
