namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to issues by cost center.
/// </summary>
public class IssueWithCostCentersDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// Allowed cost center ids."/>
    /// </summary>
    public List<Guid> AllowedIssueCostCenters { get; set; } = [];
    public bool NoCostCenter { get; set; }
    /// <summary>
    /// Same union contract as the category merge: the argument must be this exact type and not
    /// null.
    /// </summary>
    public override void Merge(DataAccessLevelParameters parapeters)
    {
        var extracted = (IssueWithCostCentersDataAccessLevelParams)parapeters;
        // Duplicates are removed. For example, [X] merged with [X, Y] gives X and Y.
        this.AllowedIssueCostCenters = AllowedIssueCostCenters.Concat(extracted.AllowedIssueCostCenters).ToHashSet().ToList();
        // OR keeps issues without a cost center visible if either side allowed them.
        this.NoCostCenter |= extracted.NoCostCenter;
    }
}
