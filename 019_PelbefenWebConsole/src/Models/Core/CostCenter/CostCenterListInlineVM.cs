/*
 * List row built from a CostCenterListInlineDto that exposes a combined label for display.
 */
using Pelbefen.Web.DTO.Core.CostCenter;

namespace Pelbefen.Web.Console.Models.Core.CostCenter;

public class CostCenterListInlineVM
{
	#region Properties
	public Guid Id { get; set; }

	public string Name { get; set; }

	public string Number { get; set; }

	public string SubNumber { get; set; }

	/// <summary>
	/// For example, Name "Sales" and Number "100" give "Sales [100]".
	/// </summary>
	public string DisplayValue => Name + " [" + Number + "]";
	#endregion

	/// <summary>
	/// dto pretvara u vm
	/// </summary>
	public CostCenterListInlineVM(CostCenterListInlineDto dto)
	{
		// The dto must be non-null, since its four fields are copied directly.
		Id = dto.Id;
		Name = dto.Name;
		Number = dto.Number;
		SubNumber = dto.SubNumber;
	}
}
