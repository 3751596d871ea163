/*
 * Modal model for a cost center's fields, attachments and custom attribute values, rendered with
 * the "CostCenters/EditableCostCenterView" partial; Name and Number are required.
 */
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.Others;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.CostCenter;

public class CostCenterVM : ModalContentVM
{
	#region Properties
	public Guid? Id { get; set; }

	[Display(Name = "Name")]
	[Required(ErrorMessage = "Name is required!")]
	public string Name { get; set; }

	[Display(Name = "Number")]
	[Required(ErrorMessage = "Number is required!")]
	public string Number { get; set; }

	[Display(Name = "Sub number")]
	public string SubNumber { get; set; }

	[Display(Name = "Description")]
	public string Description { get; set; }

	[Display(Name = "File attachments")]
	public List<FileResourceVM> FileAttachments { get; set; }

	/// <summary>
	/// Uses the same "Name [Number]" label as the list row, so a null number gives "Sales []".
	/// </summary>
	public string DisplayValue => Name + " [" + Number + "]";

	/// <summary>
	/// Custom attribute values keyed by string; null until something assigns it.
	/// </summary>
	public Dictionary<string, CostCenterAttributeValueVM> Values { get; set; } = null;
	#endregion

	#region Constructors
	public CostCenterVM() : base("CostCenters/EditableCostCenterView")
	{
	}
	#endregion Constructors
}
