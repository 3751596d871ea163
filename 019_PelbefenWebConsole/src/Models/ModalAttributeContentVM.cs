/*
 * Builds the list of form attribute values shown in a modal, checks posted values into ModelState,
 * translates them and maps them back to DTOs for saving. Each constructor maps every
 * FormAttributeDto with AutoMapper, numbers it by its position in Attributes and attaches its
 * dictionary definition. The first constructor also applies JSON default values and merges control
 * options, while the second hands the BaseDto to the overridable MapBaseData and
 * ToFormAttributeValue hooks. Every error key has the form "Attributes[i].<field>" (or a nested
 * path), so it matches the model-binding names and relies on Attributes keeping its order.
 */
#nullable disable
using AutoMapper;
using CountryValidation;
using Kendo.Mvc;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Localization;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Shared.AttributeDefinition;
using Pelbefen.Shared.Common;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.FormAttribute;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Models
{
public class ModalAttributeContentVM : ModalContentVM
{
  /// <summary>
  /// An item's position here is both its AttributeIndex and the i in every ModelState key, so
  /// reordering or removing items after construction moves errors to other fields.
  /// </summary>
  public List<FormAttributeValueVM> Attributes { get; set; } = new List<FormAttributeValueVM>();

  public ModalAttributeContentVM(string contentPartialViewName)
    : base(contentPartialViewName)
  {
  }

  public ModalAttributeContentVM(List<FormAttributeDto> attributeList, List<DictionaryDefinitionVM> dictionaries, IMapper mapper, string contentPartialViewName)
    : base(contentPartialViewName)
  {
    Attributes = new List<FormAttributeValueVM>();
    foreach (FormAttributeDto attribute in attributeList)
    {
      FormAttributeValueVM formAttributeValue = mapper.Map<FormAttributeValueVM>(attribute);
      // Count is read before Add, so the index is zero-based; for example, the third attribute
      // gets 2.
      int num = Attributes.Count;
      formAttributeValue.AttributeIndex = num;
      string defaultValue = attribute.DefaultValue;
      if (Kendo.Mvc.Extensions.StringExtensions.HasValue(defaultValue))
      {
        // A non-empty DefaultValue is JSON for a whole value object, and it replaces the mapped
        // one. The definition fields are mapped onto the deserialized object again, and the index
        // is set on it again.
        formAttributeValue = JsonConvert.DeserializeObject<FormAttributeValueVM>(defaultValue);
        mapper.Map<FormAttributeDto, FormAttributeValueVM>(attribute, formAttributeValue);
        formAttributeValue.AttributeIndex = num;
      }
      // This runs after the default-value swap, so the merged options land on the object that is
      // actually added. Only this constructor applies control options.
      ApplyControlOptions(attribute, formAttributeValue);
      if (dictionaries != null)
      {
        Guid? dictionaryDefinitionId = attribute.Attribute.DictionaryDefinitionId;
        // DictionaryDefinition stays null when no entry in dictionaries has a matching Id; passing
        // null dictionaries skips the lookup entirely.
        formAttributeValue.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == dictionaryDefinitionId);
      }
      Attributes.Add(formAttributeValue);
    }
  }

  /// <summary>
  /// MapBaseData runs once, before any attribute is converted, so an override can read dto state
  /// that its ToFormAttributeValue later uses.
  /// </summary>
  public ModalAttributeContentVM(
    List<FormAttributeDto> attributeList,
    BaseDto dto,
    List<DictionaryDefinitionVM> dictionaries,
    IMapper mapper,
    string contentPartialViewName)
    : base(contentPartialViewName)
  {
    MapBaseData(dto);
    Attributes = new List<FormAttributeValueVM>();
    foreach (FormAttributeDto attribute in attributeList)
    {
      FormAttributeValueVM formAttributeValue = ToFormAttributeValue(attribute, dto, mapper);
      int num = Attributes.Count;
      formAttributeValue.AttributeIndex = num;
      // The layout and tab fields are copied from the DTO after conversion, so they win over
      // whatever ToFormAttributeValue set.
      formAttributeValue.LayoutOrderIndex = attribute.LayoutOrderIndex;
      formAttributeValue.LayoutSectionNumber = attribute.LayoutSectionNumber;
      formAttributeValue.FormAttributeTabId = attribute.FormAttributeTabId;
      if (dictionaries != null)
      {
        Guid? dictionaryDefinitionId = attribute.Attribute.DictionaryDefinitionId;
        formAttributeValue.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == dictionaryDefinitionId);
      }
      Attributes.Add(formAttributeValue);
    }
  }

  public virtual void MapBaseData(BaseDto dto)
  {
  }

  /// <summary>
  /// When the form-level ControlOptions is empty, the value is left untouched. If the form-level
  /// JSON has no EditableFields, it replaces the options wholesale. Otherwise the definition's own
  /// options are kept and only the editable fields are copied over from the form-level set, and the
  /// merged result is re-serialized.
  /// </summary>
  protected virtual void ApplyControlOptions(FormAttributeDto attribute, FormAttributeValueVM a)
  {
    if (Kendo.Mvc.Extensions.StringExtensions.HasValue(attribute.ControlOptions))
    {
      // Newtonsoft returns null for an empty string, so a definition without options falls back to
      // a default FormAttributeControlOptionsVM.
      FormAttributeControlOptionsVM controlOptionsObject = JsonConvert.DeserializeObject<FormAttributeControlOptionsVM>(attribute.Attribute.ControlOptions ?? "") ?? new FormAttributeControlOptionsVM();
      FormAttributeControlOptionsVM dto = JsonConvert.DeserializeObject<FormAttributeControlOptionsVM>(attribute.ControlOptions);
      if (string.IsNullOrEmpty(dto.EditableFields))
      {
        a.Attribute.ControlOptions = attribute.ControlOptions;
        a.ControlOptionsObject = JsonConvert.DeserializeObject<FormAttributeControlOptionsVM>(attribute.ControlOptions);
      }
      else
      {
        controlOptionsObject.ApplyEditableFieldsFrom(dto);
        a.ControlOptionsObject = controlOptionsObject;
        a.Attribute.ControlOptions = JsonConvert.SerializeObject(controlOptionsObject);
      }
    }
  }

  /// <summary>
  /// The base version ignores dto and only maps the definition; overrides can fill values from dto.
  /// </summary>
  public virtual FormAttributeValueVM ToFormAttributeValue(
    FormAttributeDto a,
    BaseDto dto,
    IMapper mapper)
  {
    return mapper.Map<FormAttributeValueVM>(a);
  }

  /// <summary>
  /// The checks run in this order: required, nested required, date conditions, minimum length, VAT,
  /// reservation dates and phone format. Several errors can be added for one key.
  /// </summary>
  public void ApplyAttributeErrors(
    ModelStateDictionary modelState,
    IHtmlLocalizer<SharedResource> sharedLocalizer)
  {
    foreach (FormAttributeValueVM a in Attributes.Where(x => x.Required))
    {
      if (a.IsValueEmpty())
      {
        string key = $"Attributes[{Attributes.IndexOf(a)}].{a.GetValueFieldName()}";
        modelState.AddModelError(key, string.Format(sharedLocalizer["The field {0} is required!"].Value, a.Attribute.LabelTranslated));
      }
    }
    // Nested keys mirror the binding path, for example
    // "Attributes[1].IdValueWithAttributesList[0].Attributes[2].<field>".
    foreach (FormAttributeValueVM attribute in Attributes)
    {
      if (attribute.IdValueWithAttributesList != null)
      {
        foreach (ValueWithAttributesVM valueWithAttribute in attribute.IdValueWithAttributesList)
        {
          foreach (FormAttributeValueVM formAttributeValueVm in valueWithAttribute.Attributes)
          {
            if (formAttributeValueVm.Required && formAttributeValueVm.IsValueEmpty())
            {
              string key = $"Attributes[{Attributes.IndexOf(attribute)}].IdValueWithAttributesList[{attribute.IdValueWithAttributesList.IndexOf(valueWithAttribute)}].Attributes[{valueWithAttribute.Attributes.IndexOf(formAttributeValueVm)}].{formAttributeValueVm.GetValueFieldName()}";
              modelState.AddModelError(key, string.Format(sharedLocalizer["The field {0} is required!"].Value, formAttributeValueVm.Attribute.LabelTranslated));
            }
          }
        }
      }
    }
    foreach (FormAttributeValueVM a in Attributes.Where(x => !string.IsNullOrEmpty(x.Attribute.ControlOptions)))
    {
      // The options are rebuilt from the stored JSON, which overwrites any ControlOptionsObject
      // that was posted.
      a.ControlOptionsObject = JsonConvert.DeserializeObject<FormAttributeControlOptionsVM>(a.Attribute.ControlOptions);
      if (a.ControlOptionsObject.IsDateValidationConfigured)
      {
        DateTime? nullable = new DateTime?();
        FormAttributeValueVM attributeValueVm1 = null;
        Guid? attributeId1 = a.ControlOptionsObject.AttributeId;
        if (attributeId1.HasValue)
        {
          // The comparison date comes from another attribute in this form whose Attribute.Id
          // equals the configured AttributeId. Only when no such attribute is found is
          // CurrentDateTime consulted.
          FormAttributeValueVM attributeValueVm2 = Attributes.Where(x => x.Attribute.Id == a.ControlOptionsObject.AttributeId).FirstOrDefault();
          attributeValueVm1 = attributeValueVm2;
        }
        string str = string.Empty;
        if (attributeValueVm1 != null)
        {
          nullable = attributeValueVm1.DateTimeValue;
          str = attributeValueVm1.Attribute.LabelTranslated;
        }
        else
        {
          if (a.ControlOptionsObject.CurrentDateTime.HasValue)
          {
            if (a.ControlOptionsObject.CurrentDateTime.Value)
            {
              nullable = new DateTime?(DateTime.Now);
              str = "[" + sharedLocalizer["Date time now"].Value + "]";
            }
          }
        }
        // If neither source gives a date (no matching attribute, or CurrentDateTime unset or
        // false), the condition is skipped. str supplies the right-hand label for the message.
        if (nullable.HasValue && !a.IsValid(a.ControlOptionsObject.Operator, nullable.Value))
        {
          string key = $"Attributes[{Attributes.IndexOf(a)}].{a.GetValueFieldName()}";
          modelState.AddModelError(key, string.Format(sharedLocalizer["The condition {0} {1} {2} must be satisfied!"].Value, a.Attribute.LabelTranslated, a.ControlOptionsObject.Operator, str));
        }
      }
      int? minLength1 = a.ControlOptionsObject.MinLength;
      int num1 = 0;
      // This applies only to String attributes with MinLength above 0. A null StringValue counts
      // as length 0, so with MinLength 3 both null and "ab" produce an error.
      if (minLength1.GetValueOrDefault() > num1 & minLength1.HasValue)
      {
        AttributeDataType? dataTypeId = a.Attribute.DataTypeId;
        AttributeDataType attributeDataType = AttributeDataType.String;
        if (dataTypeId.GetValueOrDefault() == attributeDataType)
        {
          int length = (a.StringValue ?? "").Length;
          int? minLength2 = a.ControlOptionsObject.MinLength;
          if (length < minLength2.GetValueOrDefault() & minLength2.HasValue)
          {
            string key = $"Attributes[{Attributes.IndexOf(a)}].{a.GetValueFieldName()}";
            modelState.AddModelError(key, string.Format(sharedLocalizer["The field {0} length must be minimum {1}!"].Value, a.Attribute.LabelTranslated, a.ControlOptionsObject.MinLength));
          }
        }
      }
    }
    foreach (FormAttributeValueVM av in Attributes.Where(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.OrganizationNIP))
    {
      if (av.Required || !string.IsNullOrWhiteSpace(av.StringValue))
      {
        string str1 = av.StringValue;
        // The leading letters are read as the country code, case-insensitively. For example,
        // "12345" gives an empty prefix, which fails to parse, so the number is validated as HR.
        var str2 = str1 != null ? new string(str1.TakeWhile(char.IsLetter).ToArray()) : string.Empty;
        Country result;
        if (!Enum.TryParse<Country>(str2, true, out result))
          result = Country.HR;
        if (!new CountryValidator().ValidateVAT(av.StringValue, result).IsValid)
        {
          string key = $"Attributes[{Attributes.IndexOf(av)}].{av.GetValueFieldName()}";
          modelState.AddModelError(key, string.Format(sharedLocalizer["The field {0} is not valid VAT number!"].Value, av.Attribute.LabelTranslated));
        }
      }
    }
    foreach (FormAttributeValueVM a in Attributes.Where(x => x.Attribute.DataTypeId.GetValueOrDefault() == AttributeDataType.DateTime))
    {
      Guid? systemAttributeCode = a.Attribute.SystemAttributeCode;
      // Only the three reservation codes are checked. The comparison uses dates only, so a value
      // of today at 00:01 passes, while yesterday at 23:59 fails.
      bool flag = systemAttributeCode == SystemAttributeCode.IssueReservationDate
        || systemAttributeCode == SystemAttributeCode.IssueReservationFrom
        || systemAttributeCode == SystemAttributeCode.IssueReservationTo;
      DateTime dateTime = flag ? DateTime.Now : new DateTime(1950, 1, 1);
      DateTime? dateTimeValue = a.DateTimeValue;
      if (flag && dateTimeValue.HasValue)
      {
        dateTimeValue = a.DateTimeValue;
        if (dateTimeValue.Value.Date < dateTime.Date)
        {
          string key = $"Attributes[{Attributes.IndexOf(a)}].{a.GetValueFieldName()}";
          modelState.AddModelError(key, sharedLocalizer["Date must be greater or equal from now"].Value);
        }
      }
    }
    foreach (FormAttributeValueVM attribute in Attributes)
    {
      Guid? systemAttributeCode = attribute.Attribute.SystemAttributeCode;
      // Empty phone numbers are not checked here; a required but empty one is caught by the
      // required check above.
      if (systemAttributeCode == SystemAttributeCode.DocumentPhoneNumber && !string.IsNullOrEmpty(attribute.StringValue) && !new System.ComponentModel.DataAnnotations.PhoneAttribute().IsValid(attribute.StringValue))
      {
        string key = $"Attributes[{Attributes.IndexOf(attribute)}].{attribute.GetValueFieldName()}";
        modelState.AddModelError(key, sharedLocalizer["The phone number is in the wrong format!"].Value);
      }
    }
  }

  /// <summary>
  /// notUniqueAttributes is searched as plain text for each unique attribute's Id string, so any
  /// separator format works as long as the Guid text appears.
  /// </summary>
  public void ApplyUniqueAttributeErrors(
    ModelStateDictionary modelState,
    IHtmlLocalizer<SharedResource> sharedLocalizer,
    string notUniqueAttributes)
  {
    foreach (FormAttributeValueVM a in Attributes.Where(x => x.Attribute.Unique))
    {
      if (notUniqueAttributes.Contains(a.Attribute.Id.ToString()))
      {
        string key = $"Attributes[{Attributes.IndexOf(a)}].{a.GetValueFieldName()}";
        modelState.AddModelError(key, string.Format(sharedLocalizer["Alredy exists an object with value '{0}' of attribute '{1}'!"].Value, a.StringValue, a.Attribute.LabelTranslated));
      }
    }
  }

  /// <summary>
  /// attributesWithErrors is a comma-separated list of "attributeId#ErrorType" entries, for example
  /// "&lt;guid&gt;#Regex". Entries without '#' are skipped. The first segment must parse as a Guid
  /// and the last as an enum name, and each message gets the value as {0} and the label as {1}.
  /// </summary>
  public void ApplyAttributeValidationErrors(
    BusinessObjectType objectType,
    ModelStateDictionary modelState,
    IHtmlLocalizer<SharedResource> sharedLocalizer,
    string attributesWithErrors)
  {
    foreach (string str1 in attributesWithErrors.Split(",", StringSplitOptions.None))
    {
      if (!str1.Contains("#"))
        continue;
      Guid attributeId = new Guid(str1.Split("#", StringSplitOptions.None).FirstOrDefault());
      AttributeValidationErrorType result = Enum.Parse<AttributeValidationErrorType>(str1.Split("#", StringSplitOptions.None).LastOrDefault());
      FormAttributeValueVM attributeValueVm = Attributes.FirstOrDefault(x => x.Attribute.Id == attributeId);
      string key = $"Attributes[{Attributes.IndexOf(attributeValueVm)}].{attributeValueVm.GetValueFieldName()}";
      string errorMessage = GetErrorMessage(objectType, result, sharedLocalizer);
      modelState.AddModelError(key, string.Format(errorMessage, attributeValueVm.StringValue, attributeValueVm.Attribute.LabelTranslated));
    }
  }

  /// <summary>
  /// The object type is turned into a noun that is put into the Duplication template before the
  /// localizer lookup, so the lookup key itself contains it, for example "Already exists person
  /// with value '{0}' …". The Regex template has no placeholder, so Replace leaves it unchanged.
  /// Any other error type returns an empty message.
  /// </summary>
  private string GetErrorMessage(
    BusinessObjectType objectType,
    AttributeValidationErrorType errorType,
    IHtmlLocalizer<SharedResource> sharedLocalizer)
  {
    string str;
    switch (objectType)
    {
      case BusinessObjectType.Issue:
        str = "issue";
        break;
      case BusinessObjectType.Person:
        str = "person";
        break;
      case BusinessObjectType.Organization:
        str = "organization";
        break;
      case BusinessObjectType.Document:
        str = "document";
        break;
      case BusinessObjectType.CostCenter:
        str = "cost center";
        break;
      case BusinessObjectType.Contact:
        str = "contact";
        break;
      case BusinessObjectType.ConfigurationItem:
        str = "ci";
        break;
      case BusinessObjectType.CIRelation:
        str = "ci relation";
        break;
      case BusinessObjectType.Asset:
        str = "asset";
        break;
      default:
        str = "object";
        break;
    }
    string arg = str;
    string errorMessage = "";
    switch (errorType)
    {
      case AttributeValidationErrorType.Duplication:
        errorMessage = sharedLocalizer["Already exists {objectName} with value '{0}' of attribute '{1}'!".Replace("{objectName}", arg)].Value;
        break;
      case AttributeValidationErrorType.Regex:
        errorMessage = sharedLocalizer["Value '{0}' of attribute '{1}' does not satisfy the regular expression!".Replace("{objectName}", arg)].Value;
        break;
    }
    return errorMessage;
  }

  /// <summary>
  /// For each top-level value, this translates the value itself, its Attribute definition and every
  /// nested value, one awaited call at a time. Null nested lists and entries are skipped.
  /// </summary>
  public async Task Translate(TranslationService translationService)
  {
    if (Attributes == null)
      return;
    foreach (FormAttributeValueVM attr in Attributes)
    {
      await attr.Translate(translationService);
      if (attr.Attribute != null)
        await attr.Attribute.Translate(translationService);
      if (attr.IdValueWithAttributesList != null)
      {
        foreach (ValueWithAttributesVM attributesList in attr.IdValueWithAttributesList)
        {
          if (attributesList?.Attributes != null)
          {
            foreach (FormAttributeValueVM attributes in attributesList.Attributes)
              await attributes.Translate(translationService);
          }
        }
      }
    }
  }

  /// <summary>
  /// Same traversal as the overload above, but every call also receives tenantId.
  /// </summary>
  public async Task Translate(TranslationService translationService, Guid tenantId)
  {
    if (Attributes == null)
      return;
    foreach (FormAttributeValueVM attr in Attributes)
    {
      await attr.Translate(translationService, tenantId);
      if (attr.Attribute != null)
        await attr.Attribute.Translate(translationService, tenantId);
      if (attr.IdValueWithAttributesList != null)
      {
        foreach (ValueWithAttributesVM attributesList in attr.IdValueWithAttributesList)
        {
          if (attributesList?.Attributes != null)
          {
            foreach (FormAttributeValueVM attributes in attributesList.Attributes)
              await attributes.Translate(translationService, tenantId);
          }
        }
      }
    }
  }

  /// <summary>
  /// Descriptive attributes are left out, and a null Attributes gives an empty list. Non-empty
  /// string values are case-converted in place before mapping, so the view model itself is changed
  /// too.
  /// </summary>
  public List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> MappAttributes(
    IMapper mapper)
  {
    List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto> formAttributeDtoList = new List<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto>();
    List<FormAttributeValueVM> source = Attributes?.Where(a => a.DataType != AttributeDataType.Descriptive).ToList();
    if (source == null)
      source = new List<FormAttributeValueVM>();
    foreach (FormAttributeValueVM dto in source)
    {
      AttributeDataType? nullable = dto.DataType;
      AttributeDataType attributeDataType = AttributeDataType.String;
      if (nullable == attributeDataType && !string.IsNullOrEmpty(dto.StringValue))
      {
        // The flags on ControlOptionsObject take precedence, and the definition's flags are used
        // when it is null. Uppercase is applied after lowercase, so when both are set, "Ab" ends
        // up as "AB".
        bool isLowercase = dto.ControlOptionsObject?.IsLowercase ?? dto.Attribute.IsLowercase;
        bool isUppercase = dto.ControlOptionsObject?.IsUppercase ?? dto.Attribute.IsUppercase;
        if (isLowercase)
          dto.StringValue = dto.StringValue.ToLower();
        if (isUppercase)
          dto.StringValue = dto.StringValue.ToUpper();
      }
      formAttributeDtoList.Add(mapper.Map<Pelbefen.Web.DTO.CMDB.AttributeDefinition.AttributeValueForManipulationDto>(dto));
    }
    return formAttributeDtoList;
  }
}
}
