namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

/// <summary>
/// CRU contracts by department name; UserDepartments adds the user's own departments.
/// </summary>
public class CRUContractWithDepartmentDataAccessLevelParams : DataAccessLevelParameters
{
    public bool UserDepartments { get; set; }

    public bool AnyDepartments { get; set; }

    public List<string> AllowedDepartments { get; set; } = [];
}
