/*
 * Entity for a user group defined by conditions within one Module. ConditionDefinitions holds its
 * conditions, CheckMode sets their UserConditionalGroupCheckMode, and DataAccessLevels holds its
 * access rules.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.DataAccess.Entities.Models;

public class UserConditionalGroupEF : HorizonEntityBase
{
    public string? Name { get; set; }
    public string? Description { get; set; }
    public UserConditionalGroupCheckMode CheckMode { get; set; }
    public MHModule Module { get; set; }
    public Guid? SystemTypeCode { get; set; }

    public List<UserConditionDefinitionEF> ConditionDefinitions { get; set; }
    public List<UserConditionalDataAccessLevelEF> DataAccessLevels { get; set; }
}
