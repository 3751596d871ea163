/*
 * Generates a protocol file for one issue as a rule action and, when a configuration flag allows
 * it, attaches that file to the issue. DoActionAsync reads the default language, builds and saves
 * the protocol through IssueProtocolBuilder, and then adds the attachment and a history entry. It
 * commits once at the end. AddToQueueAsync passes the action's parameters, serialized as JSON, to
 * the base overload instead of running them.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Core.Persons;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System;
using System.Linq.Expressions;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Newtonsoft serializes this object in AddToQueueAsync, so its property names form the queued
    /// JSON.
    /// </summary>
    public class GenerateIssueProtocolActionParams
    {
        /// <summary>
        /// Passed to IssueProtocolBuilder to choose the protocol that gets built.
        /// </summary>
        public Guid ProtocolId { get; set; }
        public bool IsQueuable { get; set; }
    }

    public class GenerateIssueProtocolAction: IssueAction, IRuleAction
    {
        private GenerateIssueProtocolActionParams _params;
        private readonly IServiceProvider serviceProvider;
        private readonly AutoMapper.IMapper mapper;
        private readonly ICallingUserService callingUserService;
        private readonly ILogger<GenerateIssueProtocolAction> logger;
        private ILogger<IssueProtocolBuilder> protocolLogger;

        public bool IsQueuable { get; set; }

        public GenerateIssueProtocolAction(
            Guid issueId, GenerateIssueProtocolActionParams _params, DAOContext context, IServiceProvider serviceProvider,
            Guid ruleActionId, Guid? ruleId
        ) : base(issueId, ruleActionId, ruleId, null, context) 
        {
            this._params = _params;

            this.serviceProvider = serviceProvider;
            this.mapper = serviceProvider.GetService<AutoMapper.IMapper>();
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.logger = serviceProvider.GetService<ILogger<GenerateIssueProtocolAction>>();
            // Copied once at construction, so the action's IsQueuable starts out the same as the
            // parameter value.
            this.IsQueuable = _params.IsQueuable;
            this.protocolLogger = serviceProvider.GetService<ILogger<IssueProtocolBuilder>>();
        }

        public Task AddToQueueAsync()
        {
            // The whole parameter object is sent, IsQueuable included.
            return AddToQueueAsync(JsonConvert.SerializeObject(_params));
        }

        public async Task DoActionAsync()
        {
            // The setting is read as an int and cast to LanguageCode, with EN_US's numeric value
            // given as the default.
            var language = (LanguageCode)await context.Configuration.GetIntValue(ConfigurationKey.LocalizationApplicationDefaultLanguage, (int)LanguageCode.EN_US);

            // The builder gets a one-element collection holding only this issue's id.
            var protocolBuilder = new IssueProtocolBuilder(context, callingUserService, serviceProvider, protocolLogger, _params.ProtocolId, language, [this.issueId], false);
            // BuidAsync has to finish before SaveAsync, which returns the id of the stored file
            // used below.
            await protocolBuilder.BuidAsync();
            var fileId = await protocolBuilder.SaveAsync();

            //assign file to issue
            if(await context.Configuration.GetBoolValue("ServiceDeskAutomaticAddingGeneratedProtocolsAsIssueAttachmentsEnabled", true))
            {
                // The attachment step is guarded by a configuration flag whose default is true,
                // not by a field in the parameters.
                var irs = new IssueRelationService(context, callingUserService, serviceProvider);
                var change = await irs.AddFileAttachmentToIssue(issueId, fileId);
                // save historii tu!
                var his = new IssueHistoryService(context, callingUserService);
                // The history entry is built from the change the attachment call returned and
                // carries the rule action, rule and workflow node ids.
                IssueHistory history = await his.PrepareIssueHistoryDO(issueId, change, ruleActionId, ruleId, workflowNodeId);

                await context.IssueHistoryRepository.AddAsync(history);

            }
            
            // The commit runs even when attaching is switched off.
            await context.CommitAsync();
        }

    }
}
