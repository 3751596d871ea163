/*
 * Per-user data-access entry that repeats the fields of UserConditionalDataAccessLevelEF: module,
 * business object, sub-object, access-level type, and granted and denied strings. It adds the
 * required UserIdentityId and an AccessLevel. The two nullable group keys tie the entry back to a
 * conditional group and to a data-access group.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.DataAccess.Entities.Models;

public class UserConcreteDataAccessLevelEF : HorizonEntityBase
{
    public UserConcreteDataAccessLevelEF()
    {

    }

    public Guid? UserConditionalGroupId { get; set; }
    public Guid? UserConditionalDataAccessGroupId { get; set; }
    public Guid UserIdentityId { get; set; }

    public MHModule? Module { get; set; }
    public BusinessObjectType? BusinessObject { get; set; }
    public BusinessObjectType? SubObject { get; set; }
    public DataAccessLevelType AccessLevelType { get; set; }
    public string? AccessGranted { get; set; }
    public string? AccessDenied { get; set; }
    public AccessLevel AccessLevel { get; set; }

    public UserConditionalGroupEF UserConditionalGroup { get; set; }
    public UserConditionalDataAccessGroupEF UserConditionalDataAccessGroup { get; set; }
    public UserIdentityEF UserIdentity { get; set; }
}
