namespace Pelbefen.Shared;

/// <summary>
/// Kind of user group.
/// </summary>
public enum UserGroupType
{
    Normal = 0,
    Role = 1,
    Assigned = 2,
    GroupListModel = 3,
    User = 4,
    Group = 5,
    System = 6,
    Person = 7,
    CONFIGURATION = 8,

    // Other names callers use for the same values.
    AssigneeGroup = Assigned,
}
