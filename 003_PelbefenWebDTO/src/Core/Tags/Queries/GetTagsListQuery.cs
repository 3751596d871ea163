/*
 * Tag list query that adds nothing to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.Tags.Queries;

public class GetTagsListQuery : BaseListQuery
{
}
