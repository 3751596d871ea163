using Pelbefen.Shared.Common;

namespace Pelbefen.Web.DTO.Common.Commands
{
	/// <summary>
	/// Copies the business object of the given type and Id under a new name.
	/// </summary>
	public class CloneCommand : Command
	{
		/// <summary>
		/// Type of the cloned business object.
		/// </summary>
		public BusinessObjectType ClonedObjectType { get; set; }

		/// <summary>
		/// Id of the cloned business object.
		/// </summary>
		public Guid ClonedObjectId { get; set; }

		/// <summary>
		/// Name of the cloned business object.
		/// </summary>
		public string CloneName { get; set; }
	}
}
