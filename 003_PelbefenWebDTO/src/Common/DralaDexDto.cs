/*
 * Carries an id, a name and a description; Name starts as null! to satisfy its non-nullable type.
 */
namespace Pelbefen.Web.DTO.Common
{
	public class DralaDexDto : BaseDto
	{
		public Guid Id { get; set; }
		public string Name { get; set; } = null!;
		public string Description { get; set; }
	}
}
