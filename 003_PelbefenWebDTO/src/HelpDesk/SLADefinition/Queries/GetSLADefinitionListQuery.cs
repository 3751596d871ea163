/*
 * List query for SLA definitions, with no filters beyond BaseListQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.SLADefinition.Queries
{
    public class GetSLADefinitionListQuery : BaseListQuery
    {
        
    }
}
