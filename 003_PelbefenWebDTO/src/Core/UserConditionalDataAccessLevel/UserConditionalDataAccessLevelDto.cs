/*
 * Access level entry with a name, a description, a DataAccessLevelType, and granted and denied
 * strings. It also holds its group, by non-nullable id and as a nested group object that in turn
 * lists its levels.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup;

namespace Pelbefen.Web.DTO.Core.UserConditionalDataAccessLevel;

public class UserConditionalDataAccessLevelDto : BaseDto
{
    public Guid Id { get; set; }

    public string Name { get; set; }
    public string Description { get; set; }

    public DataAccessLevelType AccessLevelType { get; set; }
    public string AccessGranted { get; set; }
    public string AccessDenied { get; set; }

    public Guid UserConditionalDataAccessGroupId { get; set; }
    public UserConditionalDataAccessGroupDto UserConditionalDataAccessGroup{ get; set; }

}
