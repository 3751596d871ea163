/*
 * Fills an issue's location attribute by looking up a location through TerytService. It tries the
 * workstation number attribute first and falls back to the location code attribute. The location
 * that is found is written as a string, or an empty string if none is found. If the first commit
 * reports a count above zero, a history entry with the old and new values is added and committed
 * again. Queueing is not supported, so the action must be run directly.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services.Custom;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Services.Other;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class VeltatiaSetIssueLocationAction : IssueAction, IRuleAction
    {
        private readonly ICallingUserService _callingUserService;
        private readonly IServiceProvider _serviceProvider;
        private readonly ILogger<VeltatiaSetIssueLocationAction> _logger;
        private readonly DAOContext _context;

        public VeltatiaSetIssueLocationAction(
            Guid issueId,
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider
        ) : base(issueId, context)
        {
            _callingUserService = callingUserService;
            _serviceProvider = serviceProvider;
            _context = context;
            _logger = serviceProvider.GetService<ILogger<VeltatiaSetIssueLocationAction>>();
        }

        /// <summary>
        /// This class never assigns the property, so it stays false unless a caller sets it.
        /// </summary>
        public bool IsQueuable { get; set; }

        public Task AddToQueueAsync()
        {
            // The action can only run through DoActionAsync.
            throw new NotSupportedException();
        }

        public async Task DoActionAsync()
        {
            var terytService = new TerytService(context, _logger);
            // Initialization has to finish before either lookup below is made.
            await terytService.InitializeAsync();

            var issueAttributeValuesResult = await context.IssueAttributeValue.GetAllForIssue(issueId);
            // All attribute values are loaded once, then searched in memory for both the
            // workstation number and the location code.
            var issueAttributeValues = issueAttributeValuesResult.Data;

            var issueWorkstationNumberId = await context.AttributeDefinitionDAORepository.GetAttributeIdByName(VELTATIAService.IssueWorkstationNumber);
            // The attribute id is resolved by name. FirstOrDefault gives null when the issue has
            // no value for it.
            var issueWorkstationNumber = issueAttributeValues.FirstOrDefault(x => x.AttributeId == issueWorkstationNumberId); // number stanowiska

            VeltatiaDataItem? foundedLocation = null;

            // A missing or empty workstation number skips straight to the code lookup.
            if(issueWorkstationNumber != null && !string.IsNullOrEmpty(issueWorkstationNumber.StringValue))
            {
                // poszuka w veltatia lokację (położenie kod)
                foundedLocation = await terytService.GetLocationByWorkstationNumberAsync(issueWorkstationNumber.StringValue);
            }

            if (foundedLocation == null)
            {
                // jak nie znajdzie to w zgłoszeniu jest kod też poszuka
                var issueLocationCodeId = await context.AttributeDefinitionDAORepository.GetAttributeIdByName(VELTATIAService.IssueLocationCode);

                var issueLocationCode = issueAttributeValues.FirstOrDefault(x => x.AttributeId == issueLocationCodeId);

                // Runs whenever the workstation lookup found nothing and the issue has a location
                // code attribute, including when that lookup ran and failed.
                if (issueLocationCode != null)
                {
                    foundedLocation = await terytService.GetLocationByCodeAsync(issueLocationCode.StringValue);
                }
            }

            // pobierz aktualne zlecenie
            DataAccessResult<Issue> issueResult = await context.IssueRepository.GetAsync(issueId);
            // Takes the first issue from the result. That object is what the attribute helper
            // updates.
            Issue? issue = issueResult.Data.FirstOrDefault();

            Guid? issueLocationId = await context.AttributeDefinitionDAORepository.GetAttributeIdByName(VELTATIAService.IssueLocation);

            // The current location value is read before it is overwritten so the history entry can
            // show the old value.
            var issueAttributeValue = await context.IssueAttributeValue.GetForIssue(issueLocationId.Value, issueId);
            var locationValue = issueAttributeValue?.StringValue;

            // If neither lookup finds anything, an empty string is written, which replaces any
            // location that was stored before.
            var location = foundedLocation?.ToString() ?? "";

            await VELTATIAService.AddOrEditIssueAttributeValue(context, issue, _logger, VELTATIAService.IssueLocation, location);

            // History is written only when this commit returns more than zero.
            if (await context.CommitAsync() > 0) {
                var ihs = new IssueHistoryService(context, _callingUserService, null);

                // The change is always recorded as an Update, going from the earlier string
                // (possibly null) to the new location.
                var h = ihs.PrepareIssueHistoryForAttribute(
                   issueId, issueLocationId.Value, null, locationValue, null, location, AttributeChangeType.Update);
                // A second commit saves the history, so the attribute change is already stored by
                // the time this entry is persisted.
                await context.IssueHistoryRepository.AddAsync(h);

                // commit
                await context.CommitAsync();
            }
        }
    }
}
