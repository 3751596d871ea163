/*
 * Query for one team definition, adding no fields to BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventory.Queries
{
    public class GetPhysicalInventoryTeamDefinitionQuery : BaseQuery
    {
    }
}
