namespace Pelbefen.Web.DTO.Common.Commands
{
	/// <summary>
	/// Contains the basic fields for updating a business object.
	/// </summary>
	public class UpdateCommand : Command
	{
		/// <summary>
		/// Id of the business object.
		/// </summary>
		public Guid Id { get; set; }
	}
}
