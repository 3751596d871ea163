/*
 * Lookup for the edit view of one item; it has no fields beyond BaseQuery.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemToEditQuery : BaseQuery
    {     
    }

}
