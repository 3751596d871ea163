namespace Pelbefen.Web.DTO.Common.Commands
{
	/// <summary>
	/// Base class for deleting (disabling) a business object.
	/// </summary>
	public class DeleteCommand : Command
	{
		/// <summary>
		/// Id of the business object.
		/// </summary>
		public Guid Id { get; set; }
	}
}
