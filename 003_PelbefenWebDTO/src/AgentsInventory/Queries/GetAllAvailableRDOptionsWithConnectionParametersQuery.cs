/*
 * Request for the RD options and connection parameters of one business object, named by an int
 * type and a Guid id, answered with ICommandResult.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.AgentsInventory.Queries;

public class GetAllAvailableRDOptionsWithConnectionParametersQuery : IRequest<ICommandResult>
{
	public int BusinessObjectType { get; set; }
	public Guid BusinessObjectId { get; set; }
}
