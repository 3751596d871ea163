/*
 * Builds and maintains the view model for a document's attribute form. It holds one
 * FormAttributeValueVM per form attribute in the inherited Attributes list, and each entry's
 * AttributeIndex equals its position. One constructor fills a blank form from the form attributes
 * and their JSON defaults. The other loads an existing DocumentDto, and ToFormAttributeValue
 * copies each value either from the document's typed properties, chosen by SystemAttributeCode, or
 * from its generic attribute values. Both constructors pass defaults through PrepareDefaultValue,
 * call ApplyControlOptions and attach the matching dictionary definition, while UpdateAttributes
 * later reconciles the list with a changed set of form attributes and keeps the values already
 * entered.
 */
namespace Pelbefen.Web.Console.Models.Core.Document
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.Linq;
	using Pelbefen.Shared;
	using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
	using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
	using Pelbefen.Web.DTO.Core.Document;
	using Pelbefen.Web.DTO.Core.FormAttribute;
	using Kendo.Mvc.Extensions;

	using AutoMapper;

	using Newtonsoft.Json;

	/// <summary>
	/// Holds the document identity and type beside the per-attribute values; the values themselves
	/// live in the inherited Attributes list and are addressed by AttributeIndex.
	/// </summary>
	public class DocumentFormVM : ModalAttributeContentVM
	{
		/// <summary>
		/// Null for a form that creates a document; only the edit constructor sets it, from the
		/// loaded document.
		/// </summary>
		public Guid? DocumentId { get; set; }

		[Display(Name = "Document type"), Required(ErrorMessage = "Document type is required!")]
		public Guid DocumentTypeId { get; set; }

		public Guid? IssueId { get; set; }

		public Guid? AssetId { get; set; }

		public Guid? FormId { get; set; }

		/// <summary>
		/// Read from the attribute list rather than stored: the StringValue of the first entry
		/// whose system code is DocumentNumber, or null when no such entry exists.
		/// </summary>
		public string Number => this.Attributes.FirstOrDefault(c => c.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentNumber)?.StringValue;

		public bool IsEdit { get; set; }

		/// <summary>
		/// Passes the same view path as the other constructors but does not fill Attributes itself.
		/// </summary>
		public DocumentFormVM()
			: base("Documents/EditableDocumentView")
		{
		}

		/// <summary>
		/// Builds a blank form for a new document, mapping the form attributes in list order, so
		/// AttributeIndex runs 0, 1, 2 and so on, matching the position at which each entry is
		/// added.
		/// </summary>
		public DocumentFormVM(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper, string loggedUserDepartment) : base("Documents/EditableDocumentView")
		{
			this.Attributes = new();
			foreach (FormAttributeDto attribute in attributeList)
			{
				FormAttributeValueVM val = mapper.Map<FormAttributeValueVM>(attribute);
				// Count is read before Add, so it equals the index the entry is about to take.
				val.AttributeIndex = this.Attributes.Count;

				if (attribute.DefaultValue.HasValue())
				{
					// A configured default replaces the mapped value entirely: the JSON default is
					// deserialized into a fresh object and the form attribute is mapped onto it
					// again, so AttributeIndex is set again on the new object.
					val = PrepareDefaultValue(attribute, dictionaries, loggedUserDepartment);
					mapper.Map<FormAttributeDto, FormAttributeValueVM>(attribute, val);
					val.AttributeIndex = this.Attributes.Count;
				}

				// Control options are applied after the default step, so they act on the object
				// that is finally kept.
				ApplyControlOptions(attribute, val);
				// When dictionaries is null, the DictionaryDefinition left by the mapping stays in
				// place; otherwise an attribute with no matching dictionary gets null.
				if (dictionaries != null)
				{
					val.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault((DictionaryDefinitionVM c) => c.Id == attribute.Attribute.DictionaryDefinitionId);
				}

				this.Attributes.Add(val);
			}
		}

		/// <summary>
		/// Builds the form for an existing document: values come from ToFormAttributeValue, while
		/// layout order, tab and section are copied from the form attribute, so the form
		/// configuration decides placement.
		/// </summary>
		public DocumentFormVM(List<FormAttributeDto> attributeList, DocumentDto document, List<DictionaryDefinitionVM> dictionaries, IMapper mapper, string loggedUserDepartment) : base("Documents/EditableDocumentView")
		{
			this.DocumentId = new Guid?(document.Id);
			this.DocumentTypeId = document.DocumentTypeId;
			this.Attributes = new();
			foreach (FormAttributeDto item in attributeList)
			{
				FormAttributeValueVM formAttributeValue = ToFormAttributeValue(item, document, mapper);
				formAttributeValue.AttributeIndex = this.Attributes.Count;
				formAttributeValue.LayoutOrderIndex = item.LayoutOrderIndex;
				formAttributeValue.FormAttributeTabId = item.FormAttributeTabId;
				formAttributeValue.LayoutSectionNumber = item.LayoutSectionNumber;
				if (dictionaries != null)
				{
					// The lookup uses the Attribute already on the value, which the mapping inside
					// ToFormAttributeValue filled from the form attribute.
					formAttributeValue.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault((DictionaryDefinitionVM c) => c.Id == formAttributeValue.Attribute.DictionaryDefinitionId);
				}

				// On edit, a default is applied only when the stored document left this field
				// empty, so existing data always wins over configuration. The default replaces the
				// object built from the document, so the index, layout fields and dictionary set
				// just above are applied again to the new object.
				if (item.DefaultValue.HasValue() && formAttributeValue.IsValueEmpty())
				{
					formAttributeValue = PrepareDefaultValue(item, dictionaries, loggedUserDepartment);
					mapper.Map<FormAttributeDto, FormAttributeValueVM>(item, formAttributeValue);
					formAttributeValue.AttributeIndex = this.Attributes.Count;
					formAttributeValue.LayoutOrderIndex = item.LayoutOrderIndex;
					formAttributeValue.FormAttributeTabId = item.FormAttributeTabId;
					formAttributeValue.LayoutSectionNumber = item.LayoutSectionNumber;
					if (dictionaries != null)
					{
						formAttributeValue.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault((DictionaryDefinitionVM c) => c.Id == formAttributeValue.Attribute.DictionaryDefinitionId);
					}
				}
				// Runs once per entry, on whichever object survived the default check above.
				ApplyControlOptions(item, formAttributeValue);

				this.Attributes.Add(formAttributeValue);
			}
		}

		/// <summary>
		/// Turns a form attribute's DefaultValue, a JSON-serialized FormAttributeValueVM, into a
		/// new value object; callers then map the form attribute onto it and set the index and
		/// layout fields themselves.
		/// </summary>
		private static FormAttributeValueVM PrepareDefaultValue(FormAttributeDto attribute, List<DictionaryDefinitionVM> dictionaries, string loggedUserDepartment)
		{
			FormAttributeValueVM result = JsonConvert.DeserializeObject<FormAttributeValueVM>(attribute.DefaultValue);
			// Only the department field with the "logged-in user" special value is filled from the
			// logged-in user; any other special value, or an empty department name, keeps the
			// configured default unchanged.
			if (attribute.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentDepartment
				&& result.SpecialValue == SpecialAttributeValue.LoggedInUser.ToStringValue()
				&& !string.IsNullOrEmpty(loggedUserDepartment))
			{
				result.StringValue = loggedUserDepartment;
			}

			return result;
		}

		/// <summary>
		/// Reconciles the current entries with a new set of form attributes, matching by
		/// Attribute.Id: entries whose attribute is gone are removed, surviving entries keep their
		/// entered values, and new attributes are appended. Example: entries A, B, C at indices 0,
		/// 1, 2 and a new list B, C, D leave B at 0 and C at 1, and add D at 2.
		/// </summary>
		public void UpdateAttributes(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper)
		{
			// Both lists are computed before anything is removed, so they compare against the
			// original entries; a new attribute Id listed twice in attributeList is added twice.
			List<FormAttributeDto> attributesToAddFormAttributes = attributeList.Where((FormAttributeDto a) => !this.Attributes.Any((FormAttributeValueVM ea) => ea.Attribute.Id == a.Attribute.Id)).ToList();
			List<Guid?> attributesToRemoveIds = this.Attributes.Where((FormAttributeValueVM a) => !attributeList.Any((FormAttributeDto ea) => ea.Attribute.Id == a.Attribute.Id)).Select((FormAttributeValueVM a) => a.Attribute.Id).ToList();
			this.Attributes.RemoveAll((FormAttributeValueVM a) => attributesToRemoveIds.Contains(a.Attribute.Id));
			// Reindexing after RemoveAll keeps AttributeIndex equal to list position, which the
			// appended entries rely on when they take Count as their index.
			for (int i = 0; i < this.Attributes.Count; i++)
			{
				this.Attributes[i].AttributeIndex = i;
			}

			foreach (FormAttributeDto attribute in attributesToAddFormAttributes)
			{
				FormAttributeValueVM val = mapper.Map<FormAttributeValueVM>(attribute);
				if (attribute.DefaultValue.HasValue())
				{
					// Unlike the constructors, this path deserializes the default JSON directly,
					// so the logged-in department substitution in PrepareDefaultValue does not
					// take place for attributes added here.
					val = JsonConvert.DeserializeObject<FormAttributeValueVM>(attribute.DefaultValue);
					mapper.Map<FormAttributeDto, FormAttributeValueVM>(attribute, val);
				}
				ApplyControlOptions(attribute, val);

				// The index, layout fields and DataFilter are set after the mapping and default
				// steps, so they always come from the form attribute.
				val.AttributeIndex = this.Attributes.Count;
				val.LayoutOrderIndex = attribute.LayoutOrderIndex;
				val.LayoutSectionNumber = attribute.LayoutSectionNumber;
				val.FormAttributeTabId = attribute.FormAttributeTabId;
				val.DataFilter = attribute.DataFilter;
				if (dictionaries != null)
				{
					val.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault((DictionaryDefinitionVM c) => c.Id == attribute.Attribute.DictionaryDefinitionId);
				}

				this.Attributes.Add(val);
			}

			// Refreshes the dictionary definition on every entry, kept ones included; with
			// dictionaries null, every entry's DictionaryDefinition becomes null.
			foreach (FormAttributeValueVM item in this.Attributes)
			{
				item.Attribute.DictionaryDefinition = dictionaries?.FirstOrDefault((DictionaryDefinitionVM d) => d.Id == item.Attribute.DictionaryDefinitionId);
			}
		}

		/// <summary>
		/// Maps the form attribute, then overwrites value fields from the document. System
		/// attributes read the matching typed document property, chosen by SystemAttributeCode in
		/// this chain where the first matching code wins; all other attributes fall through to the
		/// document's generic attribute values.
		/// </summary>
		private FormAttributeValueVM ToFormAttributeValue(FormAttributeDto a, DocumentDto document, IMapper mapper)
		{
			FormAttributeValueVM formAttributeValueVM = mapper.Map<FormAttributeValueVM>(a);
			// Reference fields set both IdValue and a display StringValue; a null reference on the
			// document yields null for both through the null-conditional operator.
			if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentType)
			{
				formAttributeValueVM.IdValue = new Guid?(document.DocumentTypeId);
				formAttributeValueVM.StringValue = document.DocumentType?.Name;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentSender)
			{
				formAttributeValueVM.IdValue = document.Sender?.Id;
				formAttributeValueVM.StringValue = document.Sender?.FullName;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentRecipient)
			{
				formAttributeValueVM.IdValue = document.Recipient?.Id;
				formAttributeValueVM.StringValue = document.Recipient?.FullName;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentNumber)
			{
				// Only StringValue is filled, and it is the value the Number property reads back.
				formAttributeValueVM.StringValue = document.Number;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentPositionNo)
			{
				// Position numbers go to NumericValue, while the net and gross amounts further
				// down use DecimalValue.
				formAttributeValueVM.NumericValue = document.PositionNumber;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentSubPositionNo)
			{
				formAttributeValueVM.NumericValue = document.SubPositionNumber;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentName)
			{
				formAttributeValueVM.StringValue = document.Name;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentDescription)
			{
				formAttributeValueVM.StringValue = document.Description;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentDateOfWriting)
			{
				formAttributeValueVM.DateTimeValue = document.DateOfWriting;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentReceivedDate)
			{
				formAttributeValueVM.DateTimeValue = document.ReceivedDate;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentPostedDate)
			{
				formAttributeValueVM.DateTimeValue = document.PostedDate;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentSenderOrganization)
			{
				formAttributeValueVM.IdValue = document.SenderOrganization?.Id;
				formAttributeValueVM.StringValue = document.SenderOrganization?.Name;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentRecipientOrganization)
			{
				formAttributeValueVM.IdValue = document.RecipientOrganization?.Id;
				formAttributeValueVM.StringValue = document.RecipientOrganization?.Name;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentOrganizationalStructure)
			{
				formAttributeValueVM.IdValue = document.OrganizationalStructureId;
				formAttributeValueVM.StringValue = document.OrganizationalStructure?.Name;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentLocationStructure)
			{
				formAttributeValueVM.IdValue = document.LocationStructureId;
				formAttributeValueVM.StringValue = document.LocationStructure?.Name;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentStatus)
			{
				formAttributeValueVM.IdValue = document.DocumentStatusId;
				formAttributeValueVM.StringValue = document.DocumentStatus?.Name;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentDepartment)
			{
				// The stored department is used as is; on edit, a default department only replaces
				// it when IsValueEmpty reports this entry as empty.
				formAttributeValueVM.StringValue = document.Department;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentNetValue)
			{
				formAttributeValueVM.DecimalValue = document.NetValue;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentGrossValue)
			{
				formAttributeValueVM.DecimalValue = document.GrossValue;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentValidFrom)
			{
				formAttributeValueVM.DateTimeValue = document.ValidFrom;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo)
			{
				formAttributeValueVM.DateTimeValue = document.ValidTo;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo2)
			{
				formAttributeValueVM.DateTimeValue = document.ValidTo2;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo3)
			{
				formAttributeValueVM.DateTimeValue = document.ValidTo3;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentValidTo4)
			{
				formAttributeValueVM.DateTimeValue = document.ValidTo4;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentInValid)
			{
				formAttributeValueVM.BitValue = document.InValid;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentPlaceOfSignature)
			{
				formAttributeValueVM.StringValue = document.PlaceOfSignature;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentBarcode)
			{
				formAttributeValueVM.StringValue = document.Barcode;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentReferenceNumber)
			{
				formAttributeValueVM.StringValue = document.ReferenceNumber;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentSubject)
			{
				formAttributeValueVM.StringValue = document.Subject;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentColor)
			{
				formAttributeValueVM.StringValue = document.Color;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentPhoneNumber)
			{
				formAttributeValueVM.StringValue = document.PhoneNumber;
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentCostCenters)
			{
				// For collection fields, a null collection leaves IdValueList as the mapping set
				// it, and an empty one yields an empty list.
				if (document.CostCenters != null)
				{
					formAttributeValueVM.IdValueList = document.CostCenters.Select((DTO.Core.CostCenter.CostCenterDto x) => x.Id).ToList();
				}
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentAttachments)
			{
				if (document.FileAttachments != null)
				{
					// Attachment names are joined by a comma with no space, so files a.pdf and
					// b.docx give "a.pdf,b.docx".
					formAttributeValueVM.IdValueList = document.FileAttachments.Select((DTO.Core.FileResource.FileResourceDto x) => x.Id).ToList();
					formAttributeValueVM.StringValue = string.Join(",", document.FileAttachments.Select((DTO.Core.FileResource.FileResourceDto x) => x.Name));
				}
				// IdValue holds the document's own Id here and is set even when FileAttachments is
				// null.
				formAttributeValueVM.IdValue = new Guid?(document.Id);
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentSLADefinition)
			{
				if (document.SLADefinitions != null)
				{
					formAttributeValueVM.IdValueList = document.SLADefinitions.Select((DTO.HelpDesk.SLADefinition.SLADefinitionDto x) => x.Id).ToList();
				}
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentPersons)
			{
				if (document.Persons != null)
				{
					formAttributeValueVM.IdValueList = document.Persons.Select((DTO.Core.Person.PersonListDto x) => x.Id).ToList();
					// Persons, processing activities and assets are joined one per line with CRLF,
					// while organizations and contacts are joined with a comma and a space.
					formAttributeValueVM.StringValue = string.Join("\r\n", document.Persons?.Select((DTO.Core.Person.PersonListDto x) => x.DisplayValue));
					// Each person also becomes an id and display pair in
					// IdValueWithAttributesList, beside the plain id list.
					formAttributeValueVM.IdValueWithAttributesList = document.Persons.Select((DTO.Core.Person.PersonListDto x) => new ValueWithAttributesVM
					{
						IdValue = x.Id,
						StrigValueDisplay = x.DisplayValue
					}).ToList();
				}
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentParentDocument)
			{
				// Only the first parent document is shown; a parent named Contract with number
				// 12/A displays as "Contract (12/A)". With no parents, or a null list, IdValue is
				// null and the field shows "-".
				if (document.ParentDocuments?.Any() ?? false)
				{
					formAttributeValueVM.IdValue = document.ParentDocuments.Select((DTO.Core.Document.DocumentDto x) => x.Id).FirstOrDefault();
					formAttributeValueVM.StringValue = document.ParentDocuments[0].Name + " (" + document.ParentDocuments[0].Number + ")";
				}
				else
				{
					formAttributeValueVM.IdValue = null;
					formAttributeValueVM.StringValue = "-";
				}
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractingOrganization)
			{
				if (document.ContractingOrganizations != null)
				{
					formAttributeValueVM.IdValueList = document.ContractingOrganizations.Select((DTO.Core.Organization.OrganizationDto x) => x.Id).ToList();
					formAttributeValueVM.StringValue = string.Join(", ", document.ContractingOrganizations?.Select((DTO.Core.Organization.OrganizationDto x) => x.Name));
				}
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractorOrganization)
			{
				if (document.ContractorOrganization != null)
				{
					formAttributeValueVM.IdValueList = document.ContractorOrganization.Select((DTO.Core.Organization.OrganizationDto x) => x.Id).ToList();
					formAttributeValueVM.StringValue = string.Join(", ", document.ContractorOrganization?.Select((DTO.Core.Organization.OrganizationDto x) => x.Name));
				}
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractorOrganizationContact)
			{
				if (document.ContractorOrganizationContact != null)
				{
					formAttributeValueVM.IdValueList = document.ContractorOrganizationContact.Select((DTO.Core.Contact.ContactDto x) => x.Id).ToList();
					formAttributeValueVM.StringValue = string.Join(", ", document.ContractorOrganizationContact?.Select((DTO.Core.Contact.ContactDto x) => x.Name));
				}
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentContractingOrganizationContact)
			{
				if (document.ContractingOrganizationContact != null)
				{
					formAttributeValueVM.IdValueList = document.ContractingOrganizationContact.Select((DTO.Core.Contact.ContactDto x) => x.Id).ToList();
					formAttributeValueVM.StringValue = string.Join(", ", document.ContractingOrganizationContact?.Select((DTO.Core.Contact.ContactDto x) => x.Name));
				}
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentProcessingActivities)
			{
				if (document.ProcessingActivities != null)
				{
					formAttributeValueVM.IdValueList = document.ProcessingActivities.Select((DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto x) => x.Id).ToList();
					formAttributeValueVM.StringValue = string.Join("\r\n", document.ProcessingActivities?.Select((DTO.Settings.ProcessingActivitiesRecord.ProcessingActivitiesRecordDto x) => x.Name));
				}
			}
			else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentAssets)
			{
				if (document.Assets != null)
				{
					formAttributeValueVM.IdValueList = document.Assets.Select((DTO.CMDB.Asset.AssetDto x) => x.Id).ToList();
					formAttributeValueVM.StringValue = string.Join("\r\n", document.Assets?.Select((DTO.CMDB.Asset.AssetDto x) => x.DisplayValue));
					formAttributeValueVM.IdValueWithAttributesList = document.Assets.Select((DTO.CMDB.Asset.AssetDto x) => new ValueWithAttributesVM
					{
						IdValue = x.Id,
						StrigValueDisplay = x.DisplayValue
					}).ToList();
				}
			}
			else
			{
				// When the document holds no value for this attribute, each of the eight value
				// fields below becomes null, replacing whatever the mapping put there; IdValue is
				// not touched on this path.
				DTO.CMDB.AttributeDefinition.AttributeValueDto attributeValueDto = document.AttributeValues.FirstOrDefault(c => c.AttributeId == a.Attribute.Id);
				formAttributeValueVM.DateTimeValue = attributeValueDto?.DateTimeValue;
				formAttributeValueVM.BitValue = attributeValueDto?.BitValue;
				formAttributeValueVM.DictionaryValueId = attributeValueDto?.DictionaryValueId;
				formAttributeValueVM.DictionaryValueIds = attributeValueDto?.DictionaryValueIds;
				formAttributeValueVM.NumericValue = attributeValueDto?.NumericValue;
				formAttributeValueVM.DecimalValue = attributeValueDto?.DecimalValue;
				formAttributeValueVM.StringValue = attributeValueDto?.StringValue;
				formAttributeValueVM.StringValueList = attributeValueDto?.StringValueList;
			}

			return formAttributeValueVM;
		}
	}
}
