using Pelbefen.Domain.Entities.AssetManagement.RuleEngine.Reporting;
using Pelbefen.Domain.Entities.FunctionalSetup.APIService;
using Pelbefen.Domain.Entities.FunctionalSetup.Lookups;
using Pelbefen.Domain.Entities.FunctionalSetup.WelcomeStep;
using Pelbefen.Shared;
using Pelbefen.Shared.Extensions;
using Pelbefen.Shared.Filters;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// One property name and value pair for a duplicate asset reported by AM reporting.
/// </summary>
public class AMReportAssetDuplicateItem
{
    public string? Property { get; set; }
    public object? Value { get; set; }
}
