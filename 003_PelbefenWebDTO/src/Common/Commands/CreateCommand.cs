namespace Pelbefen.Web.DTO.Common.Commands
{
	/// <summary>
	/// Contains the basic fields for creating a business object.
	/// </summary>
	public class CreateCommand : Command
	{
	}
}
