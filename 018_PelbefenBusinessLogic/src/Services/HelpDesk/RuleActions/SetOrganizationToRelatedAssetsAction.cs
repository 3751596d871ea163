/*
 * Rule action that assigns organizations to the assets related to an issue. DoActionAsync loads
 * the issue's relations and keeps those with both an asset id and an issue id. For each such
 * asset, ReporterOrganization decides the source. When true, the asset gets the reporter
 * organization of the related issue. When false, it gets each organization in OrganizationIds in
 * turn. AddToQueueAsync runs the action directly.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;



namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class SetOrganizationToRelatedAssetsParams
    {
        /// <summary>
        /// Organizations applied when ReporterOrganization is false, written in list order with one
        /// EditOrganization call per id.
        /// </summary>
        public List<Guid> OrganizationIds { get; set; }
        /// <summary>
        /// When true, OrganizationIds is ignored and the organization comes from the related
        /// issue's reporter.
        /// </summary>
        public bool ReporterOrganization { get; set; }
    }
    public class SetOrganizationToRelatedAssetsAction : IssueAction, IRuleAction
    {
        private SetOrganizationToRelatedAssetsParams _params;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        public SetOrganizationToRelatedAssetsAction(Guid issueId, SetOrganizationToRelatedAssetsParams @params, DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider) : base(issueId, context)
        {
            _params = @params;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
        }

        public bool IsQueuable { get; set; }
        public Task AddToQueueAsync()
        {
            return DoActionAsync();
        }

        public async Task DoActionAsync()
        {
            var relations = (await context.IssueRelationRepository.GetAllForIssueAsync(issueId)).Data;

            // Returns before any asset lookup when the issue has no relations.
            if (!relations.Any())
                return;

            // Relations lacking either id are skipped, which is what makes the null-forgiving
            // Value reads below hold.
            foreach (var issueRelation in relations.Where(x => x.AssetId.HasValue && x.IssueId.HasValue))
            {
                var asset = (await context.AssetRepository.GetAsync(issueRelation.AssetId!.Value)).Data;

                if (_params.ReporterOrganization)
                {
                    // The reporter organization is read for the relation's own IssueId rather than
                    // for this action's issueId.
                    var organizationId = await context.IssueRepository.GetIssueReporterOrganizationId(issueRelation.IssueId!.Value);
                    // A reporter without an organization leaves the asset unchanged.
                    if (organizationId.HasValue)
                    {
                        await context.AssetRepository.EditOrganization(issueRelation.AssetId!.Value, organizationId.Value, callingUserService.IdentityId);
                    }
                }
                else
                {
                    foreach (var organizationId in _params.OrganizationIds)
                    {
                        // Every id edits the same asset, so for example ids [A, B] produce two
                        // edits, A then B.
                        await context.AssetRepository.EditOrganization(issueRelation.AssetId!.Value, organizationId, callingUserService.IdentityId);
                    }
                }
            }
        }
    }
}
