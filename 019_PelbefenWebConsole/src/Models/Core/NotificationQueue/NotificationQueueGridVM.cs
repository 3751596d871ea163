/*
 * Builds the grid of queued notifications, loaded by Ajax from the All action of
 * NotificationQueue. Type and status use icon templates and cannot be filtered. Creation date
 * shows as a short date-time. The error, address, recipient and phone columns start hidden.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;

namespace Pelbefen.Web.Console.Models.Core.NotificationQueue
{
	public class NotificationQueueGridVM : GridReportVM<NotificationQueueVM>
	{
		/// <summary>
		/// Has a setter, unlike the location grids, so the data source is created once per instance
		/// and a caller can replace it.
		/// </summary>
		public override GridDataSource DataSource { get; set; } =
			new AjaxGridDataSource("All", "NotificationQueue");

		public NotificationQueueGridVM()
			: base("GridNotificationQueue")
		{

		}

		public override IEnumerable<GridColumn> GetColumns()
		{
			yield return new GridDataColumn("NotificationType")
				.Template("NotificationQueueTypeWithIconTemplate")
				.Filterable(false);

			yield return new GridDataColumn("NotificationStatus")
				.Template("NotificationQueueStatusWithIconTemplate")
				.Filterable(false);
			
			yield return new GridDataColumn("CreationDate")
				.Format(GridDataColumnFormat.ShortDateTime);

			yield return new GridDataColumn("Title");
			yield return new GridDataColumn("Message");
			yield return new GridDataColumn("Error").DefaultColumnWidth(500).Hide();

			yield return new GridDataColumn("AuthorSignature");
			yield return new GridDataColumn("RecipientAddresses").Hide();
			yield return new GridDataColumn("CCRecipientAddresses").Hide();
			yield return new GridDataColumn("BCCRecipientAddresses").Hide();
			
			// Recipient is a person object, so it is rendered through a template and filtering is
			// turned off.
			yield return new GridDataColumn("Recipient")
				.Template("recipientTemplate")
				.Filterable(false)
				.Hide();

			yield return new GridDataColumn("PhoneNumbers").Hide();
		}
	}
}
