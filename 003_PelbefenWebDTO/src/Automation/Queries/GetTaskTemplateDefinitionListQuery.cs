/*
 * List query for task template definitions that adds no filters to BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Automation.Queries
{
    public class GetTaskTemplateDefinitionListQuery : BaseListQuery
    {
    }
}
