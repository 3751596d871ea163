/*
 * Applies a batch of key/value configuration changes, optionally scoped to a configuration group
 * and checked against a configuration template. Handle drops repeated keys, then splits the values
 * into ones to write and ones to delete. When a template is given, the full set of template keys
 * is validated first, and any error returns UnprocessableEntity. Removals, edits and inserts are
 * staged on the shared DAOContext and persisted only by the final CommitAsync, which runs after
 * agents are told about Agent-prefixed keys.
 */
using AutoMapper;
using HtmlAgilityPack;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.AgentsInventory.DesktopRemote;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Commands;
using Pelbefen.Shared;
using System.Net.Http.Json;
using Pelbefen.Domain.Entities.Settings;
using Pelbefen.Domain.Entities.ConfigurationTemplates;

namespace Pelbefen.BusinessLogic.Settings.Configuration.CommandHandlers
{
    internal class UpdateConfigurationCommandHandler : UpdateCommandHandler<UpdateConfigurationCommand, Domain.Entities.Configurations.Configuration>
    {
        private readonly IAgentHubService agentHubService;
        private readonly IStringLocalizer<SharedResource> sharedLocalizer;
        private readonly ILogger<UpdateConfigurationCommandHandler> logger;
        private readonly ConfigurationTemplateFactory templateFactory;
        public UpdateConfigurationCommandHandler(DAOContext context, IMapper mapper,
            IAgentHubService agentHubService,
            IStringLocalizer<SharedResource> sharedLocalizer,
            ILogger<UpdateConfigurationCommandHandler> logger,
            ConfigurationTemplateFactory templateFactory
            ) : base(context, mapper)
        {
            this.agentHubService = agentHubService;
            this.sharedLocalizer = sharedLocalizer;
            this.logger = logger;
            this.templateFactory = templateFactory;
        }
        protected override ICRUDDAORepository<Domain.Entities.Configurations.Configuration> GetCRUDDAORepository()
        {
            return _context.Configuration;
        }

        /// <summary>
        /// DistinctBy keeps the first entry for each key, so of two entries for key X only the
        /// earlier value survives; this also keeps the ToDictionary call below free of duplicate
        /// keys.
        /// </summary>
        public override async Task<ICommandResult> Handle(UpdateConfigurationCommand request, CancellationToken cancellationToken)
        {
            //Remove CONFIGURATION Duplicates
            request.Values = request.Values.DistinctBy(x => x.Key).ToList();

            //Check Configuration Template
            ConfigurationTemplate? configurationTemplate = request.ConfigurationTemplateId != null ? templateFactory.CreateForKey(request.ConfigurationTemplateId.Value) : null;

            //Select Conf For Update and Remove
            List<ConfigurationDto> valuesToUpdate = request.Values.Where(x => !(x.Override == false && request.ConfigurationGroupId != null)).ToList();
            // Both lists use the same test: with ConfigurationGroupId set, key A with Override
            // false goes to valuesToRemove and key B with any other Override goes to
            // valuesToUpdate; with no group, every value is updated and nothing is removed.
            List<ConfigurationDto> valuesToRemove = request.Values.Where(x => x.Override == false && request.ConfigurationGroupId != null).ToList();
            if (configurationTemplate != null)
            {
                // With a template, only values whose Override is true are written, whatever the
                // group; valuesToRemove keeps its earlier selection.
                valuesToUpdate = request.Values.Where(x => x.Override == true).ToList();
                Dictionary<string, string?> currentValues = valuesToUpdate.ToDictionary(x => x.Key, x => x.Value);
                // Template keys not submitted still need a value for validation: inside a group it
                // is resolved from the parent group, otherwise it is null. For template keys K1
                // and K2 with only K1 submitted, K2 is filled in here.
                var configurationsKeysForVerification = configurationTemplate.GetKeys().Where(x => !valuesToUpdate.Any(v => v.Key == x));
                foreach (var key in configurationsKeysForVerification)
                {
                    if (request.ConfigurationGroupId != null)
                    {
                        // The parent id depends only on the request's group, so it is the same on
                        // every pass of this loop.
                        Guid? parentId = await _context.ConfigurationGroup.GetParentId(request.ConfigurationGroupId.Value);
                        string value = await new ConfigurationService().GetConfigurationValue(_context, key, parentId);

                        currentValues.Add(key, value);
                        continue;
                    }
                    currentValues.Add(key, null);
                }

                // An error here returns before any delete or write is staged.
                var validationContext = configurationTemplate.Validate(currentValues);
                if (validationContext.ErrorsOfConfiguration.Any())
                {
                    var errors = new Common.Commands.CommandResult(Utilities.ResultStatus.UnprocessableEntity);
                    errors.AddErrorMessages(validationContext.ErrorsOfConfiguration);
                    return errors;
                }
            }

            //Remove 
            if (valuesToRemove.Any())
            {
                var lists = (await _context.Configuration.GetByKeys(valuesToRemove.Select(x => x.Key).ToList(), request.ConfigurationGroupId)).Data;

                foreach (var item in lists)
                {
                    await _context.Configuration.RemoveAsync(item.Id);
                }
            }

            //Update
            foreach (var conf in valuesToUpdate)
            {
                // The lookup uses each value's own ConfigurationGroupId, not the request's; a
                // matching row gets its value replaced, otherwise a new row is created with a
                // fresh id.
                var itemToEdit = (await _context.Configuration.GetByKey(conf.Key, conf.ConfigurationGroupId)).Data?.FirstOrDefault();
                if (itemToEdit != null)
                {
                    itemToEdit.Value = conf.Value;
                    await GetCRUDDAORepository().EditAsync(itemToEdit);
                }
                else
                {
                    await GetCRUDDAORepository().AddAsync(new Domain.Entities.Configurations.Configuration()
                    {
                        Key = conf.Key,
                        Value = conf.Value,
                        Id = System.Guid.NewGuid(),
                        DralaDexId = _context.DralaDexId,
                        ConfigurationGroupId = conf.ConfigurationGroupId,
                    });
                }
            }


            //Notify Agents 
            if (request.Values.Any(x => x.Key.StartsWith("Agent")))
            {
                // Any submitted key starting with Agent triggers the notification, even a removed
                // one; an exception is logged and the commit still happens.
                try
                {
                    agentHubService.ConfigurationChanged();
                }
                catch (Exception)
                {
                    logger.LogError("Problem sending configuration change to agents");
                }

            }

            // Changes above take effect only here, and OK is returned once it completes.
            await _context.CommitAsync();
            return new Common.Commands.CommandResult(Utilities.ResultStatus.OK);
        }
    }
}
