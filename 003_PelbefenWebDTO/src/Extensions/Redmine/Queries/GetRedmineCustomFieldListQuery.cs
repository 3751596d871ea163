/*
 * Adds no members to BaseListQuery; only its type sets it apart from the other list queries.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Extensions.Redmine.Queries;

public class GetRedmineCustomFieldListQuery : BaseListQuery
{
}
