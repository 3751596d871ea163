namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Commands;

/// <summary>
/// A Windows software scan with the tenant it belongs to, as written to the scan files folder so
/// that it can be pushed into the database outside the request.
/// </summary>
public class CreateWindowsSoftwareScanCommandWithTenantId : CreateWindowsSoftwareScanCommand
{
    public Guid Tenant_id { get; set; }
}
