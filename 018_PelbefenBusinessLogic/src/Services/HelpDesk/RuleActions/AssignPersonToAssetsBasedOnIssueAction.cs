/*
 * Plain data holders for an asset-assignment action's settings: an optional person-context value,
 * an optional protocol id, and a list that pairs source attribute ids with destination attribute
 * ids. No logic runs here.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared.Exceptions;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    public class AssignPersonToAssetsBasedOnIssueActionParams
    {
        public int? PersonAssignToIssueInContext { get; set; }
        public Guid? SelectedProtocolId { get; set; }

        public List<AssetIssueAttributePair>? Mappings { get; set; }
    }

    public class AssetIssueAttributePair
    {
        public string? SourceAttributeId { get; set; }
        public string? DestinationAttributeId { get; set; }
    }
}
