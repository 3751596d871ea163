/*
 * Per-user access level entity: the required UserIdentityId names the user, and two nullable links
 * can point at a UserConditionalGroup and a UserConditionalDataAccessGroup. Module, BusinessObject
 * and SubObject are nullable, so a row can leave any of them unset. AccessGranted and AccessDenied
 * are free strings whose content is not checked here.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.AccessLevels;

public class UserConcreteDataAccessLevel : BaseModel
{
    public Guid? UserConditionalGroupId { get; set; }

    public UserConditionalGroup UserConditionalGroup { get; set; }

    public Guid? UserConditionalDataAccessGroupId { get; set; }

    public UserConditionalDataAccessGroup UserConditionalDataAccessGroup { get; set; }


    public MHModule? Module { get; set; }

    public BusinessObjectType? BusinessObject { get; set; }

    public BusinessObjectType? SubObject { get; set; }

    public string AccessGranted { get; set; }
    public string AccessDenied { get; set; }

    public AccessLevel AccessLevel { get; set; }
    public DataAccessLevelType AccessLevelType { get; set; }

    public Guid UserIdentityId { get; set; }

    public UserIdentity UserIdentity { get; set; }
}
