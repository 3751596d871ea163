/*
 * Request built on BaseQuery that adds a non-nullable TenantId.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.Configuration.Queries
{
    public class GetLicenseQuery : BaseQuery
    {
        public Guid TenantId { get; set; }
    }
}
