namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// Documents by department name; UserDepartments adds the user's own departments.
/// </summary>
public class DocumentWithDepartmentDataAccessLevelParams : DataAccessLevelParameters
{
    public bool UserDepartments { get; set; }

    public List<string> AllowedDepartments { get; set; } = [];
}
