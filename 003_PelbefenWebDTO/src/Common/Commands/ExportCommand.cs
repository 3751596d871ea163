/*
 * Export request built on BaseListQuery, so it is sent like a list query, with column settings,
 * format, title and integer ids added.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Common.Commands
{
	public class ExportCommand : BaseListQuery
	{
		public List<ExportColumnSettingsDto> ColumnSettings { get; set; }
		public string format { get; set; }
		public string title { get; set; }
		public int[] selectedIds { get; set; }
	}
}
