using MediatR;

namespace Pelbefen.Web.DTO.AgentsInventory.SoftwareScan.Queries;

/// <summary>
/// Names of the given software scans, keyed by scan id.
/// </summary>
public class GetSoftwareScanNamesQuery : IRequest<ICommandResult>
{
    public IList<Guid> SoftwareScanIds { get; set; } = new List<Guid>();
}
