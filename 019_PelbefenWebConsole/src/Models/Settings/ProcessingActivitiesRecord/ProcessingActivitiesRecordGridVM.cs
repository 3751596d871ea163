/*
 * Defines the grid for processing activities records and a selection variant of it. The base grid
 * loads rows from an AJAX source and shows Number and Name. It hides a column for each other DTO
 * field and ends with an update/delete column. The selection grid reuses those columns and can
 * turn filtering off on each data column. It also drops the CRUD column and turns off persisting
 * grid state to the URL.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.ProcessingActivitiesRecord
{
	public class ProcessingActivitiesRecordGridVM : GridReportVM<ProcessingActivitiesRecordVM>
	{
		public ProcessingActivitiesRecordGridVM() : base("GridProcessingActivitiesRecords")
		{
			// Both constructors set AutoFill, so the grid behaves the same under any key.
			AutoFill = true;
		}

		/// <summary>
		/// Lets a subclass, such as the selection grid below, use its own grid key instead of
		/// "GridProcessingActivitiesRecords".
		/// </summary>
		public ProcessingActivitiesRecordGridVM(string key) : base(key)
		{
			AutoFill = true;
		}

		public override GridDataSource DataSource => new AjaxGridDataSource("All", "ProcessingActivitiesRecords");

		public override IEnumerable<GridColumn> GetColumns()
		{
			// Columns are named with nameof on the DTO, so renaming a DTO property fails the build
			// instead of silently breaking the binding. Only Number and Name are visible at first.
			// Every following data column starts hidden through Hide().
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.Number));
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.Name));
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.DataSetOld)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.OrganizationalUnit)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.ProcessingPurpose)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.PeopleCategories)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.DataCategories)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.LegalBasis)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.DataSource)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.PlannedDateRemoveOfDataCategories)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.CoAdministrator)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.Processor)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.RecipientCategories)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.SoftwareName)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.SecurityMeasuresDescription)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.DataProtectionImpactAssessment)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.Transfer)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.TransferDocumentation)).Hide();
			yield return new GridDataColumn(nameof(Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto.AuthorizationRequired)).Hide();
			// The CRUD column comes last. The selection grid relies on its type, not its position,
			// to remove it.
			yield return new GridCrudColumn(GridCrudAction.Update | GridCrudAction.Delete);
		}
	}

	/// <summary>
	/// Selection variant of the records grid: the same columns without the update/delete actions,
	/// and optionally without filtering.
	/// </summary>
	public class ProcessingActivitiesRecordSelectGridVM : ProcessingActivitiesRecordGridVM
	{
		/// <summary>
		/// Set once in the constructor and read on each GetColumns enumeration.
		/// </summary>
		private bool disableFiltering = false;
		private List<GridDataColumn> attributeValueColumns = new List<GridDataColumn>();
		private List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto> attributes = new List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeDefinitionDto>();

		/// <summary>
		/// The deffered flag is stored in Deffered as given, and PersistStateToUrl is switched off
		/// for this grid.
		/// </summary>
		public ProcessingActivitiesRecordSelectGridVM(string key, bool disableFiltering = false, bool deffered = false) : base(key)
		{
			this.disableFiltering = disableFiltering;
			Deffered = deffered;
			PersistStateToUrl = false;
		}

		/// <summary>
		/// Walks the base columns lazily. With disableFiltering on, each data column is changed in
		/// place before it is yielded. The base yields new column instances on every call, so the
		/// change does not leak into other enumerations. The type check then drops the
		/// GridCrudColumn: from 19 data columns plus one CRUD column, 19 are yielded.
		/// </summary>
		public override IEnumerable<GridColumn> GetColumns()
		{
			foreach (var item in base.GetColumns())
			{
				if (disableFiltering)
				{
					if (item is GridDataColumn c)
					{
						// Called for its effect on c, and the return value is discarded.
						c.Filterable(false);
					}
				}
				if (item is not GridCrudColumn)
				{
					yield return item;
				}
			}
		}
	}
}
