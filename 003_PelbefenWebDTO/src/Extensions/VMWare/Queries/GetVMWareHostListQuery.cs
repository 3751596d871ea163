using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Extensions.VMWare.Queries;

/// <summary>
/// Hosts of the vCenter server at Url, read with the given credentials.
/// </summary>
public class GetVMWareHostListQuery : IRequest<ICommandResult>
{
    public string Url { get; set; }
    public string Username { get; set; }
    public string Password { get; set; }
}
