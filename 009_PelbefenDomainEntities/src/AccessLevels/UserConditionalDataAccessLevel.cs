/*
 * Conditional access level definition that names an optional module, business object and
 * sub-object, an access level type, and granted and denied strings, and is attached to a
 * UserConditionalDataAccessGroup.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.AccessLevels;

public class UserConditionalDataAccessLevel : BaseModel
{
    public string Name { get; set; }

    public string Description { get; set; }

    public MHModule? Module { get; set; }

    public BusinessObjectType? BusinessObject { get; set; }

    public BusinessObjectType? SubObject { get; set; }

    public DataAccessLevelType AccessLevelType { get; set; }

    public string AccessGranted { get; set; }

    public string AccessDenied { get; set; }

    /// <summary>
    /// Both of these members are marked [Obsolete], so any use draws a compiler warning; the group
    /// link to use is UserConditionalDataAccessGroupId below.
    /// </summary>
    [Obsolete]
    public Guid? UserConditionalGroupId { get; set; }
    [Obsolete]
    public UserConditionalGroup UserConditionalGroup { get; set; }

    public Guid? UserConditionalDataAccessGroupId { get; set; }

    public UserConditionalDataAccessGroup UserConditionalDataAccessGroup { get; set; }
}
