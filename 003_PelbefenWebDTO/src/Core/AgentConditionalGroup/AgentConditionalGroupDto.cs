using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.AgentConditionalGroup
{
	/// <summary>
	/// Agent group whose members come from the Filters expression rather than a fixed list;
	/// AgentCount is only read back and never sent in.
	/// </summary>
	public class AgentConditionalGroupDto : BaseDto
	{
		/// <summary>
		/// Id of the agent conditional group.
		/// </summary>
		public Guid Id { get; set; }

		/// <summary>
		/// Name of the agent conditional group.
		/// </summary>
		public string Name { get; set; } = null!;

		/// <summary>
		/// Description of the agent conditional group.
		/// </summary>
		public string? Description { get; set; }

		/// <summary>
		/// Count of agents in the agent conditional group.
		/// </summary>
		public int AgentCount { get; set; }

		/// <summary>
		/// Filters of the agent conditional group.
		/// </summary>
		public string? Filters { get; set; }
	}
}
