namespace Pelbefen.Shared.DirectoryService;

/// <summary>
/// Kind of directory object a synchronization configuration reads. No caller names a member yet.
/// </summary>
public enum DirectoryServiceObjectType
{

}
