/*
 * Holds a group's Id as a string plus two names, as public fields that property-only serializers
 * or mappers would skip.
 */
namespace Pelbefen.Web.DTO.Core.UserGroup
{
	public class UserGroupNamesDto
	{
		#region Public Fields

		public string Id;
		public string Name;
		public string DisplayName;

		#endregion Public Fields
	}
}
