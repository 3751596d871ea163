/*
 * Admits agent connections to the SignalR hub and moves file-transfer chunks between agents and
 * RemoteFileTransferStore. A connection is kept only when its user carries both an agent id and a
 * dralaDex id, and the agent record loaded for that dralaDex id is approved. Only then is it added
 * to the shared ConnectionMapper, which other code uses to reach the agent; it is removed again on
 * disconnect. Uploads are streamed to the agent out of the store, while the agent pushes downloads
 * into the store under a transfer id.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.SignalR;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Shared.AgentsInventory;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.API.Helpers;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

namespace Pelbefen.Web.API.Hubs;

[Authorize]
public class AgentHub : Hub<IAgentClient>
{
    private readonly ConnectionMapper connectionMapper;
    private readonly DAOContextFactory contextFactory;
    private readonly RemoteFileTransferStore transferStore;

    public AgentHub(ConnectionMapper connectionMapper, DAOContextFactory contextFactory, RemoteFileTransferStore transferStore)
    {
        this.connectionMapper = connectionMapper;
        this.contextFactory = contextFactory;
        this.transferStore = transferStore;
    }

    public override async Task OnConnectedAsync()
    {
        Guid? agentId = Context.User?.GetAgentId();
        Guid dralaDexId = Context.User?.GetDralaDexId() ?? Guid.Empty;
        
        // Either missing claim ends the connection before any database call; a missing dralaDex id
        // becomes Guid.Empty and is rejected the same way.
        if (agentId == null || dralaDexId == Guid.Empty)
        {
            Context.Abort();
            return;
        }

        // Check status
        using DAOContext dao = contextFactory.CreateContextForHorizon(dralaDexId);

        Agent? agent = (await dao.AgentRepository.GetAsync(agentId.Value)).Data.FirstOrDefault();

        // A missing agent gives a null status, which also differs from Approved, so unknown agents
        // are aborted as well as unapproved ones.
        if (agent?.RegistrationStatus != AgentRegistrationStatus.Approved)
        {
            Context.Abort();
            return;
        }

        // Track connection
        connectionMapper.Add(agentId.Value.ToString(), new AgentConnectionInfo(Context.ConnectionId, dralaDexId));
        // The connection is added to the mapper only after the approval check, so rejected agents
        // are never addressable by other code.
        await base.OnConnectedAsync();
    }

    public override Task OnDisconnectedAsync(Exception? exception)
    {
        Guid? agentId = Context.User?.GetAgentId();
        if (agentId != null)
        {
            // Remove agent from your active connections map
            connectionMapper.Remove(agentId.Value.ToString(), Context.ConnectionId);
        }
            
        return base.OnDisconnectedAsync(exception);
    }

    public IAsyncEnumerable<RemoteFileManagerFileChunkDto> StreamUploadFile(Guid transferId, CancellationToken cancellationToken)
    {
        // The store supplies the chunks for this transfer id; SignalR cancels the token when the
        // calling client stops the stream.
        return transferStore.Read(transferId, cancellationToken);
    }

    /// <summary>
    /// Lets a connected agent hand a download's chunks in by transfer id; the transfer ends with
    /// the agent's stream, or with its error.
    /// </summary>
    public async Task StreamDownloadFile(Guid transferId, IAsyncEnumerable<RemoteFileManagerFileChunkDto> chunks)
    {
        try
        {
            // Each chunk is awaited before the next is read, so the store receives them in stream
            // order, and Complete runs on the success path or the error path.
            await foreach (RemoteFileManagerFileChunkDto chunk in chunks)
                await transferStore.WriteChunk(transferId, chunk);
            transferStore.Complete(transferId);
        }
        catch (Exception exception)
        {
            transferStore.Complete(transferId, exception);
        }
    }
}
