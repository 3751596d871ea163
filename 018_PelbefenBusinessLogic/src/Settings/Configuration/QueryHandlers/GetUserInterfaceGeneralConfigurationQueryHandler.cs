/*
 * Gathers the general user-interface settings from the injected context's Configuration repository
 * into one UserInterfaceGeneralConfigurationDto. That DTO is returned as the only item of an OK
 * CommandResult. Three color settings are copied as raw strings, and each keeps its DTO default
 * when its key has no entry. The remaining flags come from GetBoolValue, with one awaited call per
 * key, run one after another on the same context. No request field is read, so the result depends
 * only on the stored configuration.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Configuration;
using Pelbefen.Web.DTO.Settings.Configuration.Queries;

namespace Pelbefen.BusinessLogic.Settings.Configuration.QueryHandlers
{
    public class GetUserInterfaceGeneralConfigurationQueryHandler : IRequestHandler<GetUserInterfaceGeneralConfigurationQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetUserInterfaceGeneralConfigurationQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<ICommandResult> Handle(GetUserInterfaceGeneralConfigurationQuery request, CancellationToken cancellationToken)
        {
            // Starting from a fresh DTO means any color key without an entry keeps whatever
            // default the DTO gives that property.
            var data = new UserInterfaceGeneralConfigurationDto();

            var rawIssueSaveButtonColor = await context.Configuration.GetByKey(ConfigurationKey.IssueSaveButtonColor);

            // Only the first row is used when a key has several. The value is copied as stored,
            // with no check on its format, so an empty or malformed color reaches the caller
            // unchanged.
            if (rawIssueSaveButtonColor.Data.Count > 0)
            {
                data.IssueSaveButtonColor = rawIssueSaveButtonColor.Data[0].Value;
            }

            // The same pattern repeats for each color key: look up, then assign only when at least
            // one row exists.
            var rawIssueCancelButtonColor = await context.Configuration.GetByKey(ConfigurationKey.IssueCancelButtonColor);

            if (rawIssueCancelButtonColor.Data.Count > 0)
            {
                data.IssueCancelButtonColor = rawIssueCancelButtonColor.Data[0].Value;
            }

            var rawIssueCategoryTextColor = await context.Configuration.GetByKey(ConfigurationKey.IssueCategoryTextColor);

            if (rawIssueCategoryTextColor.Data.Count > 0)
            {
                data.IssueCategoryTextColor = rawIssueCategoryTextColor.Data[0].Value;
            }

            // From here on, parsing and the value used for a missing key come from GetBoolValue
            // rather than from checks in this handler.
            data.IssueCategoryDescriptionIsOn = await context.Configuration.GetBoolValue(ConfigurationKey.IssueCategoryDescriptionIsOn);
            data.IssueImpactUrgencyIsVisible = await context.Configuration.GetBoolValue(ConfigurationKey.IssueImpactUrgencyIsVisible);
            data.IssueDescriptionTooltipIsVisible = await context.Configuration.GetBoolValue(ConfigurationKey.IssueDescriptionTooltipIsVisible);
            data.IssueGridRowClickGoToDetails = await context.Configuration.GetBoolValue(ConfigurationKey.IssueGridRowClickGoToDetails);
            data.PossibilityToSetIssueStatusInComment = await context.Configuration.GetBoolValue(ConfigurationKey.PossibilityToSetIssueStatusInComment);
            data.PossibilityToAddCommentToCloseIssue = await context.Configuration.GetBoolValue(ConfigurationKey.PossibilityToAddCommentToCloseIssue);
            data.PossibilityToAddCommentToCloseIssueAsInternalEntry = await context.Configuration.GetBoolValue(ConfigurationKey.PossibilityToAddCommentToCloseIssueAsInternalEntry);
            data.ShowIssueCommentsExpanded = await context.Configuration.GetBoolValue(ConfigurationKey.ShowIssueCommentsExpanded);
            data.ShowIssueCommentsFromSubIssues = await context.Configuration.GetBoolValue(ConfigurationKey.ShowIssueCommentsFromSubIssues);
            data.ShowIssueCommentsFromSubIssuesForUser = await context.Configuration.GetBoolValue(ConfigurationKey.ShowIssueCommentsFromSubIssuesForUser);
            data.ShowArticlesInCategories = await context.Configuration.GetBoolValue(ConfigurationKey.ShowArticlesInCategories);
            data.PossibilityToSelectIssueCommentType = await context.Configuration.GetBoolValue(ConfigurationKey.PossibilityToSelectIssueCommentType);
            // This is the only call that passes a second argument, true, to GetBoolValue. Every
            // other flag uses the one-argument form, so a change to how missing flags are treated
            // must account for this call separately.
            data.AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled = await context.Configuration.GetBoolValue(ConfigurationKey.AutoCompletePermissionsForReporterInIssueRevokingPermissionsFormEnabled, true);
            data.ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled = await context.Configuration.GetBoolValue(ConfigurationKey.ShowOnlyOwnedPermissionsInIssueUpdatingPermissionsFormEnabled);
            data.ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled = await context.Configuration.GetBoolValue(ConfigurationKey.ShowOnlyNotOwnedPermissionsInIssueGrantingPermissionsFormEnabled);
            data.AllowAssigningOnlyOneAssignee = await context.Configuration.GetBoolValue(ConfigurationKey.AllowAssigningOnlyOneAssignee);

            // The single DTO is wrapped in a list, the same shape the other handlers give
            // CommandResult.Data.
            return new CommandResult
            {
                Data = new List<UserInterfaceGeneralConfigurationDto> { data },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
