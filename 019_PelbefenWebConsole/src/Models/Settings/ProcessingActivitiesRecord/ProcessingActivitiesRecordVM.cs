/*
 * Holds one processing activities record as flat fields for a modal view. Display labels and
 * validation come from data annotations. Only Number and Name are required. Every other field is a
 * plain string, except AuthorizationRequired, which is the one boolean.
 */
using Pelbefen.Web.Console.Models.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.ProcessingActivitiesRecord
{
	public class ProcessingActivitiesRecordVM : ModalContentVM
	{
		public ProcessingActivitiesRecordVM() : base("ProcessingActivitiesRecords/ProcessingActivitiesRecordView")
		{
		}

		/// <summary>
		/// Nullable, so the model can be bound without an Id.
		/// </summary>
		public Guid? Id { get; set; }

		[Display(Name = "Number")]
		[Required(ErrorMessage = "Number is required!")]
		public string Number { get; set; }

		[Display(Name = "Name")]
		[Required(ErrorMessage = "Name is required!")]
		public string Name { get; set; }

		[Display(Name = "Data set old")]
		public string DataSetOld { get; set; }

		[Display(Name = "Organizational unit")]
		public string OrganizationalUnit { get; set; }

		[Display(Name = "Processing purpose")]
		public string ProcessingPurpose { get; set; }

		[Display(Name = "People categories")]
		public string PeopleCategories { get; set; }

		[Display(Name = "Data categories")]
		public string DataCategories { get; set; }

		[Display(Name = "Legal basis")]
		public string LegalBasis { get; set; }

		[Display(Name = "Data source")]
		public string DataSource { get; set; }

		/// <summary>
		/// Kept as free text, so no date parsing or date validation happens in this model.
		/// </summary>
		[Display(Name = "Planned Date Remove Of Data Categories")]
		public string PlannedDateRemoveOfDataCategories { get; set; }

		[Display(Name = "Co-Administrator")]
		public string CoAdministrator { get; set; }

		[Display(Name = "Processor")]
		public string Processor { get; set; }

		[Display(Name = "Recipient categories")]
		public string RecipientCategories { get; set; }

		[Display(Name = "Software name")]
		public string SoftwareName { get; set; }

		[Display(Name = "Security measures description")]
		public string SecurityMeasuresDescription { get; set; }

		[Display(Name = "DPIA")]
		public string DataProtectionImpactAssessment { get; set; }

		[Display(Name = "Transfer")]
		public string Transfer { get; set; }

		[Display(Name = "Transfer documentation")]
		public string TransferDocumentation { get; set; }

		/// <summary>
		/// A non-nullable bool, so an absent form value binds as false instead of failing
		/// validation.
		/// </summary>
		[Display(Name = "Authorization required")]
		public bool AuthorizationRequired { get; set; }
	}
}
