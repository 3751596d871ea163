/*
 * Generates a protocol for a person linked to an issue, such as its author, reporter or service
 * recipient, and can attach the resulting file to the issue. DoActionAsync first turns the
 * configured role into a person id. It stops early if no id comes back, so nothing is built or
 * committed in that case. Otherwise it builds and saves the protocol through PersonProtocolBuilder
 * in the default language. If AssignProtocolToIssue is set, it records the attachment and a
 * history entry before the final commit. AddToQueueAsync passes the parameters, serialized as
 * JSON, to the base overload.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Core.Persons;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class GenerateIssueRelatedPersonProtocolActionParams
    {
        public Guid ProtocolId { get; set; }
        public bool IsQueuable { get; set; }
        /// <summary>
        /// Holds an int that is compared with PersonAssignToIssueInContext values cast to int. A
        /// null value, or one that matches no case, leaves the person id empty.
        /// </summary>
        public int? PersonAssignToIssueInContext { get; set; }
        /// <summary>
        /// Read in DoActionAsync to decide whether the saved file is attached to the issue.
        /// </summary>
        public bool AssignProtocolToIssue { get; set; }
        public bool AssignProtocolToPerson { get; set; }
    }

    public class GenerateIssueRelatedPersonProtocolAction : IssueAction, IRuleAction
    {
        private GenerateIssueRelatedPersonProtocolActionParams _params;
        private readonly IServiceProvider serviceProvider;
        private readonly ILoggerFactory loggerFactory;
        private readonly AutoMapper.IMapper mapper;
        private readonly ICallingUserService callingUserService;
        private readonly ILogger<GenerateIssueRelatedPersonProtocolAction> logger;
        private readonly UserConditionalGroupService userConditionalGroupService;
        private readonly ILogger<PersonProtocolBuilder> protocolLogger;

        public bool IsQueuable { get; set; }

        public GenerateIssueRelatedPersonProtocolAction(
            Guid issueId, GenerateIssueRelatedPersonProtocolActionParams _params, DAOContext context, IServiceProvider serviceProvider,
            Guid ruleActionId, Guid? ruleId
        ) : base(issueId, ruleActionId, ruleId, null, context)
        {
            this._params = _params;


            this.serviceProvider = serviceProvider;
            this.mapper = serviceProvider.GetService<AutoMapper.IMapper>();
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.logger = serviceProvider.GetService<ILogger<GenerateIssueRelatedPersonProtocolAction>>();
            this.IsQueuable = _params.IsQueuable;
            // Resolved from the container by its concrete type and passed on to
            // PersonProtocolBuilder.
            this.userConditionalGroupService = serviceProvider.GetService<UserConditionalGroupService>();
            this.protocolLogger = serviceProvider.GetService<ILogger<PersonProtocolBuilder>>();
        }

        public Task AddToQueueAsync()
        {
            // The serialized parameters include the role and both assignment flags.
            return AddToQueueAsync(JsonConvert.SerializeObject(_params));
        }

        public async Task DoActionAsync()
        {
            Guid? personId = null;
            // Caller maps to the issue's author id. Reporter and ServiceRecipient use the getters
            // with matching names.
            switch (_params.PersonAssignToIssueInContext)
            {
                case (int)PersonAssignToIssueInContext.Caller:
                    personId = await context.IssueRepository.GetIssueAuthorId(issueId);
                    break;
                case (int)PersonAssignToIssueInContext.Reporter:
                    personId = await context.IssueRepository.GetIssueReporterId(issueId);
                    break;
                case (int)PersonAssignToIssueInContext.ServiceRecipient:
                    personId = await context.IssueRepository.GetIssueServiceRecipientId(issueId);
                    break;
            }


            // Returns when no case matched or the repository gave back no id, before any protocol
            // is built or commit is made.
            if (!personId.HasValue) return;


            var language = (LanguageCode)await context.Configuration.GetIntValue(ConfigurationKey.LocalizationApplicationDefaultLanguage, (int)LanguageCode.EN_US);

            // personId.Value is safe to read here because of the check above. This builder gets
            // true as its last argument, while the issue-only action passes false.
            var protocolBuilder = new PersonProtocolBuilder(context, callingUserService, serviceProvider, userConditionalGroupService, protocolLogger, _params.ProtocolId, language, [personId.Value], true);
            await protocolBuilder.BuidAsync();
            var fileId = await protocolBuilder.SaveAsync();

            //assign file to issue
            if (_params.AssignProtocolToIssue)
            {
                // Unlike GenerateIssueProtocolAction, this step depends on a parameter and not on
                // a configuration flag.
                var irs = new IssueRelationService(context, callingUserService, serviceProvider);
                var change = await irs.AddFileAttachmentToIssue(issueId, fileId);
                // save historii tu!
                var his = new IssueHistoryService(context, callingUserService);
                // Ties the history entry to the attachment change and to the rule action, rule and
                // workflow node that ran.
                IssueHistory history = await his.PrepareIssueHistoryDO(issueId, change, ruleActionId, ruleId, workflowNodeId);

                await context.IssueHistoryRepository.AddAsync(history);

            }

            // Runs whether or not the file was attached.
            await context.CommitAsync();
        }

    }
}
