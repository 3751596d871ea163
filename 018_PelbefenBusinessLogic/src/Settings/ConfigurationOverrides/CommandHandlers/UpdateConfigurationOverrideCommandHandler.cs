/*
 * Saves the configuration group and the overrides of one configuration template for a target that
 * is an agent, an organizational structure, a location structure or a person. Handle validates the
 * submitted values against the template the factory builds and loads every target whose id the
 * command carries. It assigns the group to the first target found, deletes the template's existing
 * overrides for each found target and commits, then adds one override per value marked Override
 * and commits again. For the agent desktop template it then notifies agents through the hub
 * service.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ConfigurationTemplates;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.ConfigurationOverrides.Commands;
using AutoMapper;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Settings.ConfigurationOverrides.CommandHandlers
{
    public class UpdateConfigurationOverrideCommandHandler : IRequestHandler<UpdateConfigurationOverrideCommand, ICommandResult>
    {
        /// <summary>
        /// One DAO context serves all four target repositories, the override repository and both
        /// commits.
        /// </summary>
        private readonly DAOContext context;

        private readonly ICallingUserService callingUserService;
        private readonly IAgentHubService agentHubService;
        private readonly ILogger<UpdateConfigurationOverrideCommandHandler> logger;
        private readonly TranslationService translationService;
        private readonly ConfigurationTemplateFactory templateFactory;

        public UpdateConfigurationOverrideCommandHandler(DAOContext context, ICallingUserService callingUserService,
            IMapper mapper, IAgentHubService agentHubService, ILogger<UpdateConfigurationOverrideCommandHandler> logger, TranslationService translationService, ConfigurationTemplateFactory templateFactory
        )
        {
            this.context = context;
            this.callingUserService = callingUserService;
            this.agentHubService = agentHubService;
            this.logger = logger;
            this.translationService = translationService;
            this.templateFactory = templateFactory;
        }

        public async Task<ICommandResult> Handle(UpdateConfigurationOverrideCommand request, CancellationToken cancellationToken)
        {
            // The template is built from the request key and is used twice: it validates the
            // submitted values, and its GetKeys limits which existing overrides are deleted.
            ConfigurationTemplate configurationTemplate = this.templateFactory.CreateForKey(request.ConfigurationTemplateId);

            // With no values, validation is skipped yet the handler continues, so existing
            // overrides for the template's keys are still deleted and none are added.
            if (request.Values.Any())
            {
                // ToDictionary throws ArgumentException if two values share a key.
                ConfigurationValidationContext result = configurationTemplate.Validate(request.Values.ToDictionary(x => x.Key, x => x.Value));
                // Any validation error returns BadRequest with the messages before anything is
                // read or written.
                if (result.ErrorsOfConfiguration.Any())
                {
                    CommandResult errors = new CommandResult(ResultStatus.BadRequest);
                    errors.AddErrorMessages(result.ErrorsOfConfiguration);
                    return errors;
                }
            }

            // Each lookup yields null when Data is null or empty; the four ids are looked up
            // independently, so several targets can be found at once.
            var agent = (await this.context.AgentRepository.GetAsync(request.AgentId.GetValueOrDefault())).Data?.FirstOrDefault();;
            var organizationalStructure = (await this.context.OrganizationalStructuresRepository.GetAsync(request.OrganizationalStructureId.GetValueOrDefault())).Data?.FirstOrDefault();;
            var locationStructure = (await this.context.LocationStructureRepository.GetAsync(request.LocationStructureId.GetValueOrDefault())).Data?.FirstOrDefault();;
            var person  = (await this.context.PersonDAORepository.GetAsync(request.UserId.GetValueOrDefault())).Data?.FirstOrDefault(); ;

            // If no target is found, the handler returns BadRequest and changes nothing.
            if ( agent is null && person is null && locationStructure is null && organizationalStructure is null )
            {
                return new CommandResult(ResultStatus.BadRequest);
            }
            
            //setting the configuration group
            if ( agent is not null)
            {
                // The group id goes to one target only, in the order agent, organizational
                // structure, location structure, person; for example, if both an agent and a
                // person are found, only the agent's group changes.
                agent.ConfigurationGroupId = request.ConfigurationGroupId;
                await this.context.AgentRepository.EditAsync(agent);
                
            }else if ( organizationalStructure is not null)
            {
                organizationalStructure.AgentConfigurationGroupId = request.ConfigurationGroupId;
                await this.context.OrganizationalStructuresRepository.EditAsync(organizationalStructure);
            }else if ( locationStructure is not null)
            {
                locationStructure.AgentConfigurationGroupId = request.ConfigurationGroupId;
                await this.context.LocationStructureRepository.EditAsync(locationStructure);
            }else if ( person is not null)
            {
                person.AgentConfigurationGroupId = request.ConfigurationGroupId;
                await this.context.PersonDAORepository.EditAsync(person);
            }


            //removing all existing overrides
            if(organizationalStructure is not null)
            {
                // Unlike the group assignment, every found target has its overrides for the
                // template's keys removed, so if an agent and a person are both found, both lose
                // theirs.
                var currentOverrides = (await this.context.ConfigurationOverrides.GetAllByOrganizationalStructureAsNoTrackingAsync(configurationTemplate.GetKeys(), organizationalStructure.Id)).Data;
                
                foreach (var currentOverride in currentOverrides)
                {
                    await this.context.ConfigurationOverrides.RemoveAsync(currentOverride.Id);
                }
            }
            
            if(locationStructure is not null)
            {
                var currentOverrides = (await this.context.ConfigurationOverrides.GetAllByLocationStructureAsNoTrackingAsync(configurationTemplate.GetKeys(), locationStructure.Id)).Data;
                
                foreach (var currentOverride in currentOverrides)
                {
                    await this.context.ConfigurationOverrides.RemoveAsync(currentOverride.Id);
                }
            }

            if(agent is not null)
            {
                var currentOverrides = (await this.context.ConfigurationOverrides.GetAllByAgentAsNoTrackingAsync(configurationTemplate.GetKeys(), agent.Id)).Data;
                
                foreach (var currentOverride in currentOverrides)
                {
                    await this.context.ConfigurationOverrides.RemoveAsync(currentOverride.Id);
                }
            }
            if(person is not null)
            {
                var currentOverrides = (await this.context.ConfigurationOverrides.GetAllByPersonAsNoTrackingAsync(configurationTemplate.GetKeys(), person.Id)).Data;
                
                foreach (var currentOverride in currentOverrides)
                {
                    await this.context.ConfigurationOverrides.RemoveAsync(currentOverride.Id);
                }
            }
            
            // This first commit persists the group change and the removals before any new rows
            // exist, so a failure while adding leaves the old overrides already gone.
            await this.context.CommitAsync();

            //adding all new overrides
            if(request.Values.Any())
            {
                // Only values flagged Override become rows, and each row copies all four ids from
                // the request, not from the found entities; for values [a with Override, b
                // without], one row for key a is created.
                var newOverrides = request.Values.Where(x => x.Override)
                    .ToList()
                    .ConvertAll(x => new Domain.Entities.Configurations.ConfigurationOverride
                    {
                        Id = Guid.NewGuid(),
                        AgentId = request.AgentId,
                        UserId = request.UserId,
                        OrganizationalStructureId = request.OrganizationalStructureId,
                        LocationStructureId = request.LocationStructureId,
                        Key = x.Key,
                        Value = x.Value,
                        OverrideType = x.OverrideType
                    });

                foreach (var newOverride in newOverrides)
                {
                    await this.context.ConfigurationOverrides.AddAsync(newOverride);
                }
                // The second commit persists the added overrides.
                await this.context.CommitAsync();
            }
            
            // Only the agent desktop template triggers a notification to agents.
            if (request.ConfigurationTemplateId == ConfigurationKey.AgentDesktop)
            {
                try
                {
                    // A failure here is logged and swallowed, so the saved changes stand and the
                    // handler still returns OK.
                    agentHubService.ConfigurationChanged();
                }
                catch (Exception)
                {
                    this.logger.LogError("Problem sending configuration change to agents");
                }
            }
         
            return new CommandResult(ResultStatus.OK);
        }
    }
}
