/*
 * One condition inside a UserConditionalGroup: an Operator string with left and right operand
 * strings, none of them parsed here, plus a nullable group foreign key.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AccessLevels;

public class UserConditionDefinition : BaseModel
{
    public string Name { get; set; }

    public string Description { get; set; }

    public string Operator { get; set; }

    public string LeftOperandValue { get; set; }

    public string RightOperandValue { get; set; }

    public Guid? UserConditionalGroupId { get; set; }

    public UserConditionalGroup UserConditionalGroup { get; set; }
}
