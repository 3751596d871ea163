/*
 * Reports how many profiles and how many policies relate to a mobile agent, and whether any
 * localization profile is assigned.
 */
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.AgentsInventory.MobileAgents;

public class MobileAgentRelatedObjectsCountDto
{
    public int RelatedProfilesCount { get; set; }
    public int RelatedPoliciesCount { get; set; }
    public bool AnyLocalizationProfileAssigned { get; set; }
}
