/*
 * Holds one stored UI configuration as a key plus a JSON Value, and reads typed settings out of
 * that JSON with Newtonsoft. FromDto copies the three fields from the DTO. IsColumnHidden and
 * ToKanbanSettings parse Value again on each call, so nothing is cached between calls.
 */
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc.Rendering;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Settings.UIConfiguration;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;

namespace Pelbefen.Web.Console.Models.Settings
{
	public class UIConfigurationVM : Pelbefen.Web.DTO.Common.BaseDto
	{


		public Guid Id { get; set; }
		public string Key { get; set; }
		public string Value { get; set; }

		/// <summary>
		/// Returns false for a blank Value. Returns null when the JSON is null, has no Columns, or
		/// has no column whose Field matches. Otherwise returns that column's Hidden flag.
		/// Malformed JSON throws here.
		/// </summary>
		public bool? IsColumnHidden(string name)
		{
			if (!string.IsNullOrWhiteSpace(Value))
			{
				var settings = JsonConvert.DeserializeObject<Settings>(Value);
				return settings?.Columns?.FirstOrDefault(c => c.Field == name)?.Hidden;
			}
			return false;
		}



		public KanbanSettings ToKanbanSettings()
		{
			try
			{
				// Any parse exception, or a JSON literal null, gives default KanbanSettings, so
				// callers always get an object.
				return JsonConvert.DeserializeObject<KanbanSettings>(Value) ?? new KanbanSettings();
			}
			catch (Exception ex)
			{
			}
			return new KanbanSettings();
		}

		public static UIConfigurationVM FromDto(UIConfigurationDto dto)
		{
			return new UIConfigurationVM() { Id = dto.Id, Key = dto.Key, Value = dto.Value };
		}


		/// <summary>
		/// Derives from Settings, so the same JSON can also carry the Columns list.
		/// </summary>
		public class KanbanSettings : Settings
		{
			public string? Grouping { get; set; }
			public string? SortDir { get; set; }
			public string? InnerSorting { get; set; }
			public string? InnerSortingDir { get; set; }
			public bool IncludeNullGroup { get; set; }
			public bool HideEmptyValues { get; set; }
			/// <summary>
			/// Stays an empty list when the JSON omits the property.
			/// </summary>
			public List<Guid> VisibleGroupIds { get; set; } = new();
		}

		public class Settings
		{
			public List<Column>? Columns { get; set; }
		}

		public class Column
		{
			public string Field { get; set; }
			public bool Hidden { get; set; }
		}
	}
}
