/*
 * Read client for logon audit entries under api/core/auditlogon; WithUser adds the User expansion
 * and returns the same instance for chaining.
 */
using Pelbefen.Web.DTO.Core.AuditLogon;
using Pelbefen.Web.DTO.Core.AuditLogon.Queries;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;

namespace Pelbefen.Web.ApiClient;

public class AuditLogonClient : NewBaseReadClient<AuditLogonDto, GetAuditLogonListQuery>
{
    public AuditLogonClient(WebApiClient apiClient) : base(apiClient, "api/core/auditlogon") { }

    public AuditLogonClient WithUser() {
        AddWith(nameof(AuditLogonDto.User));
        return this;
    }
}
