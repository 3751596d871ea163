/*
 * CRUD client for audit details under api/core/auditdetails that uses
 * AuditDetailWithTransactionDto for reading, creating and updating, with the plain BaseQueryDto as
 * query.
 */
using Pelbefen.Web.DTO.Core.AuditDetail;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Common;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Pelbefen.Web.ApiClient.Client;
using Flurl;

namespace Pelbefen.Web.ApiClient;

public class AuditClient : BaseClient<AuditDetailWithTransactionDto, AuditDetailWithTransactionDto, AuditDetailWithTransactionDto, BaseQueryDto>
{
    public AuditClient(WebApiClient apiClient) : base(apiClient, "api/core/auditdetails") { }
}
