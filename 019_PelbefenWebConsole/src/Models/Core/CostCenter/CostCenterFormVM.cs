/*
 * Modal form model that builds editable attribute values for one cost center, rendered through the
 * "CostCenters/EditableCostCenterView" partial. Both overrides expect the BaseDto they receive to
 * be a CostCenterDto. MapBaseData keeps its Id. ToFormAttributeValue fills each attribute either
 * from a built-in cost-center field or from the matching custom attribute value. Number reads its
 * value back from the resulting Attributes list.
 */
using AutoMapper;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Core.CostCenter;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;


namespace Pelbefen.Web.Console.Models.Core.CostCenter;

public class CostCenterFormVM : ModalAttributeContentVM
{
	#region Properties
	public Guid? CostCenterId { get; set; }

	public string Number
	{
		get
		{
			// The number is taken from the attribute entry whose system code is CostCenterNumber,
			// not from a stored field, so Attributes must already contain that entry when this is
			// read.
			return Attributes.FirstOrDefault(c => c.Attribute.SystemAttributeCode == SystemAttributeCode.CostCenterNumber).StringValue;
		}
	}
	#endregion

	#region Constructors
	public CostCenterFormVM() : base("CostCenters/EditableCostCenterView")
	{
	}

	public CostCenterFormVM(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper) : base(attributeList, dictionaries, mapper, "CostCenters/EditableCostCenterView")
	{
	}

	public CostCenterFormVM(List<FormAttributeDto> attributeList, CostCenterDto costCenter, List<DictionaryDefinitionVM> dictionaries, IMapper mapper) : base(attributeList, costCenter, dictionaries, mapper, "CostCenters/EditableCostCenterView")
	{
	}
	#endregion

	public override void MapBaseData(BaseDto dto)
	{
		// Casting any other dto type throws InvalidCastException.
		var costCenter = (CostCenterDto)dto;
		CostCenterId = costCenter.Id;
	}

	public override FormAttributeValueVM ToFormAttributeValue(FormAttributeDto a, BaseDto dto, IMapper mapper)
	{
		var cc = (CostCenterDto)dto;
		// Starts from the base result and then overwrites values by system code: system attributes
		// map to fixed dto fields, and all other attributes map to the custom attribute values.
		var av = base.ToFormAttributeValue(a, dto, mapper);

		if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CostCenterName)
		{
			av.StringValue = cc.Name;
		}
		else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CostCenterDescription)
		{
			av.StringValue = cc.Description;
		}
		else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CostCenterNumber)
		{
			av.StringValue = cc.Number;
		}
		else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CostCenterSubNumber)
		{
			av.StringValue = cc.SubNumber;
		}
		else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.CostCenterAttachments)
		{
			if (cc.FileAttachments != null)
			{
				// For example, attachments "a.pdf" and "b.png" give their two ids and the
				// StringValue "a.pdf,b.png"; IdValue gets the cost center's own Id even when there
				// are no attachments.
				av.IdValueList = cc.FileAttachments.Select(x => x.Id).ToList();
				av.StringValue = string.Join(",", cc.FileAttachments.Select(x => x.Name));
			}

			av.IdValue = cc.Id;
		}
		else
		{
			// Custom values are matched by attribute Id, and when none matches, every copied value
			// becomes null.
			var dtoValue = cc.AttributeValues.FirstOrDefault(c => c.AttributeId == a.Attribute.Id);
			av.DateTimeValue = dtoValue?.DateTimeValue;
			av.BitValue = dtoValue?.BitValue;
			av.DictionaryValueId = dtoValue?.DictionaryValueId;
			av.DictionaryValueIds = dtoValue?.DictionaryValueIds;
			av.NumericValue = dtoValue?.NumericValue != null ? (double?)(float)dtoValue.NumericValue : null;
			av.StringValue = dtoValue?.StringValue;
			av.StringValueList = dtoValue?.StringValueList;
			av.DecimalValue = dtoValue?.DecimalValue;
		}

		return av;
	}
}
