/*
 * Modal model that offers a list of cost centers and requires one to be picked, with the partial
 * view name given by the caller.
 */
using Pelbefen.Web.Console.Models.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.CostCenter;

public class SelectCostCenterVM : ModalContentVM
{
	#region Properties
	public List<CostCenterVM> CostCenterList { get; set; }

	/// <summary>
	/// Nullable, so an unpicked value stays null and fails Required.
	/// </summary>
	[Display(Name = "Cost center")]
	[Required(ErrorMessage = "Cost center is required!")]
	public Guid? CostCenterId { get; set; }
	#endregion Properties

	#region Constructors
	public SelectCostCenterVM(string contentPartialViewName) : base(contentPartialViewName)
	{
	}
	#endregion
}
