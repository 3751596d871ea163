/*
 * Entity for a named data-access group inside a conditional user group. UserConditionalGroupId is
 * required, the group carries one AccessLevel, and DataAccessLevels holds its level entries.
 */
using Pelbefen.Shared.Common;

namespace Pelbefen.DataAccess.Entities.Models;

public class UserConditionalDataAccessGroupEF : HorizonEntityBase
{
    public string? Name { get; set; }
    public string? Description { get; set; }
    public AccessLevel AccessLevel { get; set; }
    public Guid? SystemTypeCode { get; set; }
    public Guid UserConditionalGroupId { get; set; }

    public UserConditionalGroupEF UserConditionalGroup { get; set; }
    public List<UserConditionalDataAccessLevelEF> DataAccessLevels { get; set; }
}
