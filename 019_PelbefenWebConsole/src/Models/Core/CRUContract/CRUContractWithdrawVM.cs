/*
 * Modal form model that holds an Id and a required reason, renders through the
 * "CRUContracts/_CRUContractWithdraw" partial and styles its submit button with the error color.
 */
using Pelbefen.Web.Console.Models.Common;
using Kendo.Mvc.UI;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.CRUContract;

public class CRUContractWithdrawVM : ModalContentVM
{
	#region Properties
	[Required]
	[Display(Name = "Reason")]
	public string Reason { get; set; }

	public Guid Id { get; set; }
	#endregion

	public CRUContractWithdrawVM() : base("CRUContracts/_CRUContractWithdraw")
	{
		SubmitButtonThemeColor = ThemeColor.Error;
	}
}
