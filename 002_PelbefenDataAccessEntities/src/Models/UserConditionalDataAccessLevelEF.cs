/*
 * Entity for one data-access rule. It is scoped by an optional module, business object and
 * sub-object, and it sets an access-level type with AccessGranted and AccessDenied strings. It can
 * belong to a conditional group, to a data-access group, or to both, and each of those lists these
 * rows in DataAccessLevels.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.DataAccess.Entities.Models;

public class UserConditionalDataAccessLevelEF : HorizonEntityBase
{
    public string? Name { get; set; }
    public string? Description { get; set; }
    public MHModule? Module { get; set; }
    public BusinessObjectType? BusinessObject { get; set; }
    public BusinessObjectType? SubObject { get; set; }
    public DataAccessLevelType AccessLevelType { get; set; }
    public string? AccessGranted { get; set; }
    public string? AccessDenied { get; set; }
    public Guid? UserConditionalGroupId { get; set; }
    public Guid? UserConditionalDataAccessGroupId { get; set; }

    public UserConditionalGroupEF UserConditionalGroup { get; set; }
    public UserConditionalDataAccessGroupEF UserConditionalDataAccessGroup { get; set; }
}
