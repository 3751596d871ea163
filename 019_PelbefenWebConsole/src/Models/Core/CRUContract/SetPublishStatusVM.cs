/*
 * Modal form model that pairs an Id with a required CRU system number and renders through the
 * "CRUContracts/SetPublishStatusView" partial.
 */
using Pelbefen.Web.Console.Models.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.CRUContract;

public class SetPublishStatusVM : ModalContentVM
{
	#region Properties
	public Guid Id { get; set; }

	[Display(Name = "CRU System number")]
	[Required]
	public string CRUSystemNumber { get; set; }
	#endregion

	public SetPublishStatusVM() : base("CRUContracts/SetPublishStatusView")
	{
	}
}
