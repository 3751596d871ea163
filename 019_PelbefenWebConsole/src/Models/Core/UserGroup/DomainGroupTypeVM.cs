/*
 * Pairs a DomainGroupType with a localized display name. DisplayName looks up a fixed English key
 * for each of the two known values.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using System;

namespace Pelbefen.Web.Console.Models.Core.UserGroup;

public class DomainGroupTypeVM
{
    public DomainGroupType Id { get; set; }
    private IStringLocalizer _localizer;
    /// <summary>
    /// This constructor leaves the localizer null, so DisplayName then returns an empty string.
    /// </summary>
    public DomainGroupTypeVM() { }
    public DomainGroupTypeVM(DomainGroupType id, IStringLocalizer localizer)
    {
        Id = id;
        _localizer = localizer;
    }
    public string DisplayName
    {
        get
        {
            // Without a localizer the lookup yields null and falls back to an empty string. Any
            // other enum value also gives an empty string.
            return Id switch
            {
                DomainGroupType.SecurityGroup => _localizer?["Security group"].Value ?? "",
                DomainGroupType.DistributionGroup => _localizer?["Distribution group"].Value ?? "",
                _ => "",
            };
        }
    }
}
