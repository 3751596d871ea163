/*
 * Registers a Windows agent and answers the request's challenge with a signed result. Requests
 * lacking DralaDexId, Challenge or IndividualPassword go to the injected communication service.
 * All others get a context from CreateContextForHorizon and a new communication service built on
 * it. The password is checked against any existing agent before Register runs. Afterwards the
 * stored hash is set or replaced when needed, and the signed result is created before the commit
 * that saves a hash change.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.AgentsInventory;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using MediatR;
using Microsoft.AspNetCore.DataProtection;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers;

public class WindowsAgentRegisterCommandHandler : IRequestHandler<WindowsAgentRegisterCommand, AgentRegistrationResultDto?>
{
	private readonly WindowsAgentCommunicationService legacyAgentCommunicationService;
	private readonly DAOContextFactory contextFactory;
	private readonly IDataProtectionProvider dataProtectionProvider;
	private readonly IAgentHubService agentHubService;
	private readonly IMapper mapper;
	private readonly IServiceProvider serviceProvider;

	public WindowsAgentRegisterCommandHandler(WindowsAgentCommunicationService legacyAgentCommunicationService,
		DAOContextFactory contextFactory,
		IDataProtectionProvider dataProtectionProvider,
		IAgentHubService agentHubService,
		IMapper mapper,
		IServiceProvider serviceProvider
		)
	{
		this.legacyAgentCommunicationService = legacyAgentCommunicationService;
		this.contextFactory = contextFactory;
		this.dataProtectionProvider = dataProtectionProvider;
		this.agentHubService = agentHubService;
		this.mapper = mapper;
		this.serviceProvider = serviceProvider;
    }

	public async Task<AgentRegistrationResultDto?> Handle(WindowsAgentRegisterCommand request, CancellationToken cancellationToken)
	{
		if (!request.DralaDexId.HasValue ||
			string.IsNullOrWhiteSpace(request.Challenge) ||
			string.IsNullOrWhiteSpace(request.IndividualPassword))
		{
			// Preserve legacy behavior only for clients that do not present the
			// platform proof-of-possession fields.
			var legacyAgentId = await this.legacyAgentCommunicationService.Register(request);
			return new AgentRegistrationResultDto { Id = legacyAgentId };
		}

		// The using declaration disposes this context when Handle returns, so the reread, the
		// signing and the commit must all happen inside this method.
		using var context = this.contextFactory.CreateContextForHorizon(request.DralaDexId.Value);
		var agentCommunicationService = new WindowsAgentCommunicationService(
			context,
			dataProtectionProvider,
			agentHubService,
			mapper,
			serviceProvider);

		// Checking here means a wrong credential throws before Register is called for this
		// request.
		var existingAgent = await agentCommunicationService.FindAgentForRegistration(request);
		if (existingAgent != null)
		{
			// An agent with no stored hash may be claimed only when it is not Active or the
			// request carries LegacyCredentialUpgradeAuthorized.
			if (string.IsNullOrWhiteSpace(existingAgent.RegistrationPasswordHash))
			{
				if (existingAgent.RegistrationStatus == Pelbefen.Shared.AgentsInventory.AgentRegistrationStatus.Active &&
					!request.LegacyCredentialUpgradeAuthorized)
				{
					throw new UnauthorizedAccessException("An active legacy agent cannot be claimed anonymously.");
				}
			}
			else if (!AgentRegistrationCredentialService.VerifyPassword(
				request.IndividualPassword,
				existingAgent.RegistrationPasswordHash) && !request.LegacyCredentialUpgradeAuthorized)
			{
				// Reached when a stored hash exists, the presented password does not verify
				// against it and the upgrade flag is not set.
				throw new UnauthorizedAccessException("Invalid agent registration credential.");
			}
		}

		// A null agent Id from Register ends the request with an empty result and no commit.
		var agentId = await agentCommunicationService.Register(request);
		if (!agentId.HasValue)
		{
			return new AgentRegistrationResultDto();
		}

		// The agent is reread after Register so the checks below act on the record as it stands
		// after registration.
		var agentData = await context.AgentRepository.GetAsync(agentId.Value, new Utilities.DataQueries.DataQuery());
		var agent = agentData.Data.FirstOrDefault();
		if (agent == null)
		{
			return new AgentRegistrationResultDto();
		}

		var registrationCredentialChanged = false;

		// The same rules are applied to the reread record. An empty hash is filled from the
		// presented password, a mismatch is replaced only under LegacyCredentialUpgradeAuthorized,
		// and a match leaves the record unchanged.
		if (string.IsNullOrWhiteSpace(agent.RegistrationPasswordHash))
		{
			if (agent.RegistrationStatus == Pelbefen.Shared.AgentsInventory.AgentRegistrationStatus.Active &&
				!request.LegacyCredentialUpgradeAuthorized)
			{
				throw new UnauthorizedAccessException("An active legacy agent cannot be claimed anonymously.");
			}

			// Store only a one-way password hash.
			agent.RegistrationPasswordHash = AgentRegistrationCredentialService.HashPassword(request.IndividualPassword);
			await context.AgentRepository.EditAsync(agent);
			registrationCredentialChanged = true;
		}
		else if (!AgentRegistrationCredentialService.VerifyPassword(
			request.IndividualPassword,
			agent.RegistrationPasswordHash))
		{
			if (!request.LegacyCredentialUpgradeAuthorized)
			{
				throw new UnauthorizedAccessException("Invalid agent registration credential.");
			}

			agent.RegistrationPasswordHash = AgentRegistrationCredentialService.HashPassword(request.IndividualPassword);
			await context.AgentRepository.EditAsync(agent);
			registrationCredentialChanged = true;
		}

		// The result is built for the agent's Id, its current RegistrationStatus and the caller's
		// Challenge. If this call throws, the CommitAsync below is never reached.
		var result = await AgentRegistrationCredentialService.CreateSignedResultAsync(
			context,
			agent.Id,
			agent.RegistrationStatus,
			request.Challenge);

		// Only a hash that was set or replaced in this method triggers this commit.
		if (registrationCredentialChanged)
		{
			await context.CommitAsync();
		}

		return result;
	}
}
