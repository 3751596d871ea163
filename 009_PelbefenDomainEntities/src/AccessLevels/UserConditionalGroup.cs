/*
 * Condition group with a CheckMode, a non-nullable Module and an optional SystemTypeCode, whose
 * ConditionDefinitions list holds the UserConditionDefinition rows that point back through
 * UserConditionalGroupId.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Domain.Entities.AccessLevels;

public class UserConditionalGroup : BaseModel
{
    public string Name { get; set; }

    public string Description { get; set; }

    public UserConditionalGroupCheckMode CheckMode { get; set; }

    public MHModule Module { get; set; }

    public Guid? SystemTypeCode { get; set; }

    public List<UserConditionDefinition> ConditionDefinitions { get; set; }
}
