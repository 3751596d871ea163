/*
 * Asks for a single deputy manager record, adding nothing to the base query.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.DeputyManager.Queries
{
    public class GetDeputyManagerQuery : BaseQuery
    {
        public GetDeputyManagerQuery()
        {
        }
    }
}
