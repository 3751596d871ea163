/*
 * Holds an issue-category rule made of an any-category flag, a no-category flag and listed ids,
 * and merges another rule of the same type into it as a union.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to issues categories.
/// </summary>
public class IssueWithCategoriesDataAccessLevelParams: DataAccessLevelParameters
{
    public bool AnyCategory { get; set; }
    public bool NoCategory { get; set; }
    /// <summary>
    /// Allowed issue category ids."/>
    /// </summary>
    public List<Guid> AllowedIssueCategories { get; set; } = [];
    public override void Merge(DataAccessLevelParameters parapeters)
    {
        // The cast throws InvalidCastException for any other parameter type, so only same-type
        // rules may be merged.
        var extracted = (IssueWithCategoriesDataAccessLevelParams)parapeters;
        // Duplicates are dropped: A, B merged with B, C gives A, B and C, with B kept once.
        this.AllowedIssueCategories = AllowedIssueCategories.Concat(extracted.AllowedIssueCategories).ToHashSet().ToList();
        // Flags are OR-ed, so a merge can only widen access.
        this.AnyCategory |= extracted.AnyCategory;
        this.NoCategory |= extracted.NoCategory;
    }
}
