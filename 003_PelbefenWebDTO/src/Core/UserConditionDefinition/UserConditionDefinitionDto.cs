/*
 * Read model for one condition: its name, its operator, both operands as strings and its owning
 * group.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.UserConditionalGroup;
using System;

namespace Pelbefen.Web.DTO.Core.UserConditionDefinition
{
	public class UserConditionDefinitionDto : BaseDto
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string Operator { get; set; }
		/// <summary>
		/// Both operands are typed as strings, so a numeric or bool operand must be carried as
		/// text.
		/// </summary>
		public string LeftOperandValue { get; set; }
		public string RightOperandValue { get; set; }
		public Guid? UserConditionalGroupId { get; set; }
		/// <summary>
		/// UserConditionalGroupDto lists these definitions in turn, so filling both sides with the
		/// same instances forms a reference cycle for a serializer.
		/// </summary>
		public UserConditionalGroupDto UserConditionalGroup { get; set; }
	}
}
