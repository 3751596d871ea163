namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;
/// <summary>
/// Params describing access to Knowledge Base service categories.
/// </summary>
public class ServiceCategoryDataAccessLevelParams : DataAccessLevelParameters
{
    /// <summary>
    /// When true, every service category is allowed, whatever the list holds.
    /// </summary>
    public bool AnyServiceCategory { get; set; }
    /// <summary>
    /// Allowed service category ids.
    /// </summary>
    public List<Guid> AllowedServiceCategories { get; set; } = [];
}
