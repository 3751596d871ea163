/*
 * Settings for one export column: title, width, field, format and a hidden flag, all but the flag
 * as strings.
 */
namespace Pelbefen.Web.DTO.Common.Commands
{
	public class ExportColumnSettingsDto
	{
		public string Title { get; set; }
		public string Width { get; set; }
		public string Field { get; set; }
		public string Format { get; set; }
		public bool Hidden { get; set; }
	}
}
