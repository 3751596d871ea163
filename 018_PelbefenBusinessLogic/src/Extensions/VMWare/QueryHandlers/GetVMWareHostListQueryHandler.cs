/*
 * Builds a VMWareInventoryService from the query's username, password and URL on each call, takes
 * the hosts from TryGetHosts and returns them as one page of a DataAccessResult.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.ExternalCommunication.VMWare;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Extensions.VMWare.Queries;

namespace Pelbefen.BusinessLogic.Extensions.VMWare.QueryHandlers;

/// <summary>
/// Answers <see cref="GetVMWareHostListQuery" /> from <see cref="VMWareInventoryService" />: the hosts the server lists, or none when it can't be reached.
/// </summary>
public class GetVMWareHostListQueryHandler : IRequestHandler<GetVMWareHostListQuery, ICommandResult>
{
    private readonly ILogger<GetVMWareHostListQueryHandler> logger;

    public GetVMWareHostListQueryHandler(ILogger<GetVMWareHostListQueryHandler> logger)
    {
        this.logger = logger;
    }

    /// <summary>
    /// No await happens here; the finished result is wrapped with Task.FromResult.
    /// </summary>
    public Task<ICommandResult> Handle(GetVMWareHostListQuery request, CancellationToken cancellationToken)
    {
        var hosts = new VMWareInventoryService(request.Username, request.Password, request.Url, logger).TryGetHosts();
        var result = new DataAccessResult<VMHost>(hosts);
        // The whole list goes out as page 0; no paging from the query is applied.
        result.SetPage(0);
        return Task.FromResult<ICommandResult>(new CommandResult(result));
    }
}
