/*
 * Rule action that reads Dell API credentials from configuration, collects the distinct service
 * tags stored for agents and asks the Dell API for their asset records in pages of at most 100
 * tags. One authorization token is fetched first and reused for every page. For each returned
 * asset that has a service tag and at least one entitlement, the latest entitlement end date is
 * written back through the agent repository. The action only runs directly; queueing it throws.
 */
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.CMDB.RuleActions;

public class DellWarrantyEndDateUpdateActionParams
{
}



public class DellWarrantyEndDateUpdateAction : IRuleAction
{
    private readonly DAOContext context;
    protected DellWarrantyEndDateUpdateActionParams _params { get; private set; }

    public bool IsQueuable { get; set; }

    public DellWarrantyEndDateUpdateAction(DellWarrantyEndDateUpdateActionParams _params, DAOContext context)
    {
        this._params = _params;
        this.context = context;
    }

    public async Task DoActionAsync()
    {
        var clientId = await this.context.Configuration.GetValueByKey(ConfigurationKey.DellApiClientId);
        var clientSecret = await this.context.Configuration.GetValueByKey(ConfigurationKey.DellApiClientSecret);


        using (var client = new DellApiClient(clientId, clientSecret))
        {
            List<string> serviceTags;
            DellAuthorizationToken authorizationToken;
            try
            {
                // get service tags from Pelbefen
                serviceTags = await this.context.AgentRepository.GetDistinctServiceTagList();

                // With no tags there is nothing to look up, so the action returns before
                // authenticating against the Dell API.
                if (serviceTags == null || serviceTags.Count == 0)
                {
                    return;
                }

                // authentication
                authorizationToken = await client.GetAuthorizationToken();
            }
            catch (Exception)
            {
                throw;
            }

            // Example: 250 tags give Ceiling(2.5) = 3 pages, holding 100, 100 and 50 tags.
            double pageNumbers = Math.Ceiling((double)serviceTags.Count() / 100);
            for (int i = 0; i < pageNumbers; i++)
            {
                // max 100 service tags can be sent by Dell API, so pagging
                var firstPageTags = serviceTags.Skip((i) * 100).Take(100).ToList();
                var assets = await client.GetAssets(firstPageTags, authorizationToken.access_token);

                foreach (var asset in assets)
                {
                    if (!string.IsNullOrEmpty(asset.serviceTag))
                    {
                        if (asset.entitlements != null && asset.entitlements.Count > 0)
                        {
                            // After ordering the entitlements by end date, newest first, the first
                            // one carries the latest end date.
                            var laterEndDate = asset.entitlements.OrderByDescending(x => x.endDate).FirstOrDefault()?.endDate;
                            if (laterEndDate != null)
                            {
                                await this.context.AgentRepository.EditWarrantyExpired(asset.serviceTag, laterEndDate);
                            }
                        }
                    }
                }
            }
        }
    }

    public Task AddToQueueAsync()
    {
        // Callers must run this action through DoActionAsync instead of a queue.
        throw new NotSupportedException();
    }
}
