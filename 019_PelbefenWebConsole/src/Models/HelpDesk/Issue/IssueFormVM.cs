/*
 * Builds and maintains the editable issue form's list of field values (`Attributes`), one
 * `FormAttributeValueVM` per form attribute definition. One constructor fills a blank form from
 * definitions and their JSON default values, resolving "logged in user" defaults through
 * `PrepareDefaultValue`. The other loads an existing issue, where `ToFormAttributeValue` routes
 * each system attribute code to the matching issue field and builds per-value child attribute
 * lists from the issue's relations. When field visibility changes, `UpdateAttributes` adds and
 * removes top-level values and then calls `UpdateSubAttributes` to resync the child lists kept per
 * selected id. Throughout, `AttributeIndex` is kept equal to each value's position in its list.
 */
using AutoMapper;
using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Models.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue;

/// <summary>
/// Every constructor passes the same view path to the base class. `Attributes` is only populated by
/// the two parameterised constructors, and the later methods (`UpdateAttributes`,
/// `CopyStringDictionaryValueToNumeric`, `FillAttributesFromActionParameters`) all read or rewrite
/// that list in place.
/// </summary>
public class IssueFormVM : ModalAttributeContentVM, ITranslatable, IAttributeTabsForm
{
    public Guid? FormId { get; set; }
    public string? FormName { get; set; }
    public int? FormType { get; set; }
    public Guid? IssueId { get; set; }
    public Guid? IssueParentId { get; set; }
    public Guid? IssueTypeId { get; set; }
    public Guid? IssueCategoryId { get; set; }
    public Guid? IssueStatusId { get; set; }
    public Guid? IssuePriorityId { get; set; }
    /// <summary>
    /// Non-nullable, but only the issue-loading constructor assigns it from `issue.Number`; with
    /// the parameterless or blank-form constructor it stays null.
    /// </summary>
    public string IssueNumber { get; set; }
    public Guid? IssueWorkflowFormId { get; set; }
    public Guid? IssueApprovalId { get; set; }
    public bool? IssueApprovalResult { get; set; }
    public Guid? IssueWorkflowStageActionId { get; set; }

    public int? AttributeAlignmentType
    {
        get;
        set;
    }

    public List<FormAttributeTabVM> Tabs { get; set; }

    public Guid? IssueTypeCode { get; set; }
    public Guid? IssueStatusCode { get; set; }
    public Guid? IssueCategoryCode { get; set; }
    public int SelectedTabNum { get; set; }
    public bool? AddAsParent { get; set; }

    public Guid IssueLoggedReporterId { get; set; }

    /// <summary>
    /// `FillAttributesFromActionParameters` compares this with `RuleActionTypeEnum` values and only
    /// acts when `ActionParameters` is also non-empty.
    /// </summary>
    public int? ActionType { get; set; }
    /// <summary>
    /// JSON whose shape depends on `ActionType`; it is deserialized into a status or priority
    /// parameter object, never stored as-is on an attribute.
    /// </summary>
    public string ActionParameters { get; set; }

    /// <summary>
    /// Sets no attributes; the list stays as the base class leaves it until another method fills
    /// it.
    /// </summary>
    public IssueFormVM() : base("Issues/EditableIssueView") { }
    /// <summary>
    /// Builds a blank form: values come from each definition's mapping, optionally replaced by its
    /// default, with the reporter and logged user feeding the "logged in user" special defaults.
    /// </summary>
    public IssueFormVM(
        List<FormAttributeDto> attributeList,
        List<DictionaryDefinitionVM> dictionaries,
        PersonDto reporter,
        IMapper mapper,
        Guid? loggedUserId = null) : base("Issues/EditableIssueView")
    {
        // Starts from a fresh list, so positions and `AttributeIndex` values begin at 0.
        Attributes = new List<FormAttributeValueVM>();
        foreach (var attribute in attributeList)
        {
            // The definition mapping supplies the base value when there is no default.
            var formAttribute = mapper.Map<FormAttributeValueVM>(attribute);

            // The index is the count before the add, so values are numbered 0, 1, 2… in definition
            // order.
            formAttribute.AttributeIndex = Attributes.Count;
            if (attribute.DefaultValue.HasValue())
            {
                // The mapped value is thrown away here. Anything set on formAttribute before this
                // line would be lost, which is why the index is set again after the overlay; keep
                // index assignment in mind when reordering.
                formAttribute = PrepareDefaultValue(attribute, reporter, dictionaries, loggedUserId);
                // Copies the definition onto the deserialized default object, so the result
                // carries the definition's mapped members together with the default's values.
                mapper.Map(attribute, formAttribute);
                formAttribute.AttributeIndex = Attributes.Count;
            }
            // Runs on the final object, after any default replacement, so nothing it sets is
            // discarded by that replacement.
            ApplyControlOptions(attribute, formAttribute);

            // A null dictionary list is tolerated here; when no definition matches the id,
            // `DictionaryDefinition` is set to null.
            if (dictionaries != null)
                formAttribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);

            // A yes/no field without a default starts as false rather than unset; with a default,
            // `BitValue` comes from the default JSON instead.
            if (attribute.Attribute.DataType == AttributeDataType.Bit && !attribute.DefaultValue.HasValue())
                formAttribute.BitValue = false;

            Attributes.Add(formAttribute);
        }
    }

    /// <summary>
    /// Loads an existing issue: the values come from the issue's fields, and attributes with
    /// children also get per-selected-value child lists filled from the issue's relations.
    /// </summary>
    public IssueFormVM(
        List<FormAttributeDto> attributeList,
        IssueDto issue,
        List<DictionaryDefinitionVM> dictionaries,
        IMapper mapper,
        Guid? loggedUserId = null) : base("Issues/EditableIssueView")
    {
        IssueId = issue.Id;
        IssueTypeId = issue.IssueTypeId;
        IssueNumber = issue.Number;
        // A missing category leaves `IssueCategoryId` null rather than throwing.
        IssueCategoryId = issue.IssueCategory?.Id;

        Attributes = new List<FormAttributeValueVM>();

        foreach (var attribute in attributeList)
        {
            // Always returns a non-null `IdValueList`, which the child loop below iterates without
            // a null check.
            var frmAttr = ToFormAttributeValue(attribute, issue, mapper, dictionaries, loggedUserId);
            frmAttr.AttributeIndex = Attributes.Count;
            // Layout placement is copied explicitly from the definition after the value is built,
            // so an issue-derived value still sits in the definition's section and tab.
            frmAttr.LayoutOrderIndex = attribute.LayoutOrderIndex;
            frmAttr.LayoutSectionNumber = attribute.LayoutSectionNumber;
            frmAttr.FormAttributeTabId = attribute.FormAttributeTabId;
            frmAttr.Attribute.CIRelationTypeId = attribute.Attribute.CIRelationTypeId;
            ApplyControlOptions(attribute, frmAttr);
            // Falls back to the default only when the issue holds no configuration-item selection
            // (null or empty list). The reporter is passed as null here, so reporter-based special
            // defaults are not resolved, and only the default's id list is kept.
            if (
                attribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems &&
                attribute.DefaultValue.HasValue() &&
                frmAttr.IdValueList?.Any() != true)
            {
                var defaultValAttribute = PrepareDefaultValue(attribute, null, dictionaries, loggedUserId);
                frmAttr.IdValueList = defaultValAttribute?.IdValueList;
            }

            // Looks up the definition by the mapped value's `DictionaryDefinitionId`; no match
            // sets null.
            if (dictionaries != null)
                frmAttr.Attribute.DictionaryDefinition = dictionaries?.FirstOrDefault(c => c.Id == frmAttr.Attribute.DictionaryDefinitionId);

            // For attributes with child definitions, each selected id gets its own set of child
            // values.
            if (attribute.Children?.Any() == true)
            {
                foreach (var value in frmAttr.IdValueList)
                {
                    // A relation matches when its configuration item id equals the value, or, when
                    // that id is null, its asset id. Example: a relation with no configuration
                    // item and asset A matches value A. With neither id set, the comparison is
                    // against the default `Guid`.
                    var relation = issue.IssueRelationIssue.Where(x => value == (x.ConfigurationItemId ?? x.AssetId.GetValueOrDefault()))
                        .FirstOrDefault();
                    // Child values are rebuilt from scratch for each selected id. Each is mapped
                    // from its child definition, given the definition's layout and dictionary, and
                    // then filled from the matching relation's stored value when one exists for
                    // that child attribute. `UpdateSubAttributes` later renumbers their
                    // `AttributeIndex` by position.
                    var valueWithAttributes = new ValueWithAttributesVM
                    {
                        IdValue = value,
                        Attributes = attribute.Children.ConvertAll(x =>
                        {
                            var subAttr = mapper.Map<FormAttributeValueVM>(x);
                            subAttr.LayoutOrderIndex = x.LayoutOrderIndex;
                            subAttr.LayoutSectionNumber = x.LayoutSectionNumber;
                            subAttr.FormAttributeTabId = x.FormAttributeTabId;
                            subAttr.Attribute.DictionaryDefinition = dictionaries?.FirstOrDefault(c => c.Id == subAttr.Attribute.DictionaryDefinitionId);

                            var issueRelationAttributeValue =
                            relation?.AttributeValues
                                ?.FirstOrDefault(y => y.AttributeId == x.Attribute.Id);
                            if (issueRelationAttributeValue != null)
                                subAttr.AssingValues(issueRelationAttributeValue);
                            return subAttr;
                        }),
                    };
                    frmAttr.IdValueWithAttributesList.Add(valueWithAttributes);
                }
            }
            // Applies to every attribute, with or without children. `OrderBy` is stable, so
            // entries with equal display text keep their insertion order; a null list stays null
            // because of `?.`.
            frmAttr.IdValueWithAttributesList = frmAttr.IdValueWithAttributesList
                ?.OrderBy(x => x.StrigValueDisplay)
                .ToList();

            Attributes.Add(frmAttr);
        }

    }

    /// <summary>
    /// Static form of the blank-form logic, returning a new list instead of filling `Attributes`.
    /// Unlike that constructor it zeroes `NumericValue` and sets control options inline, and it
    /// gives yes/no fields no false default. `UpdateSubAttributes` calls it with null reporter and
    /// logged user.
    /// </summary>
    public static List<FormAttributeValueVM> GetDefaultAttributeValues(
    List<FormAttributeDto> attributeList,
    List<DictionaryDefinitionVM> dictionaries,
    PersonDto reporter,
    IMapper mapper,
    Guid? loggedUserId = null)
    {
        var attributes = new List<FormAttributeValueVM>();
        foreach (var attribute in attributeList)
        {
            FormAttributeValueVM attributeValue = mapper.Map<FormAttributeValueVM>(attribute);
            attributeValue.AttributeIndex = attributes.Count;
            // The zero is set on the mapped object. When a default exists that object is replaced,
            // so the default's numeric value applies instead.
            if (attributeValue.NumericValue == null)
                attributeValue.NumericValue = 0;

            if (attribute.DefaultValue.HasValue())
            {
                attributeValue = PrepareDefaultValue(attribute, reporter, dictionaries, loggedUserId);
                mapper.Map(attribute, attributeValue);
                attributeValue.AttributeIndex = attributes.Count;
            }
            // Stores the raw options string on the attribute and also deserializes it; malformed
            // JSON makes Newtonsoft throw here.
            if (attribute.ControlOptions.HasValue())
            {
                attributeValue.Attribute.ControlOptions = attribute.ControlOptions;
                attributeValue.ControlOptionsObject = JsonConvert.DeserializeObject<FormAttributeControlOptionsVM>(attribute.ControlOptions);
            }

            if (dictionaries != null)
                attributeValue.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);

            attributes.Add(attributeValue);
        }

        return attributes;
    }

    /// <summary>
    /// Reconciles `Attributes` with a new visibility result by attribute id. Values that stay
    /// visible keep what the user entered; only newly visible ones get definition or default
    /// values. Both the add list and the remove list are computed before the list changes, so the
    /// appends cannot affect which ids are removed.
    /// </summary>
    public void UpdateAttributes(IssueDto issue, FormAttributesVisibilityDto attributesVisibility, List<DictionaryDefinitionVM> dictionaries, IMapper mapper)
    {
        // add visible
        var attributesToAdd = attributesVisibility.VisibleFormAttributes.Where(a => !Attributes.Any(ea => ea.Attribute.Id == a.Attribute.Id)).ToList();
        // Captured before the appends below; newly added values are visible by definition and so
        // never appear here.
        var attributesToRemoveIds = Attributes.Where(a => !attributesVisibility.VisibleFormAttributes.Any(ea => ea.Attribute.Id == a.Attribute.Id)).Select(a => a.Attribute.Id).ToList();

        foreach (var attribute in attributesToAdd)
        {
            var attributeValue = mapper.Map<FormAttributeValueVM>(attribute);
            if (attribute.DefaultValue.HasValue())
            {
                // The default JSON is deserialized directly, without `PrepareDefaultValue`, so
                // "logged in user" special defaults are not resolved for fields that appear later.
                attributeValue = JsonConvert.DeserializeObject<FormAttributeValueVM>(attribute.DefaultValue);
                mapper.Map(attribute, attributeValue);
            }

            ApplyControlOptions(attribute, attributeValue);

            // A new field's index is its position at append time; indexes are renumbered after
            // the removals below.
            attributeValue.AttributeIndex = Attributes.Count;
            attributeValue.LayoutOrderIndex = attribute.LayoutOrderIndex;
            attributeValue.LayoutSectionNumber = attribute.LayoutSectionNumber;
            attributeValue.FormAttributeTabId = attribute.FormAttributeTabId;
            // `DataFilter` is copied only for newly added values here; existing top-level values
            // keep theirs.
            attributeValue.DataFilter = attribute.DataFilter;

            if (dictionaries != null)
                attributeValue.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);

            Attributes.Add(attributeValue);
        }

        // Renumbering is needed only after removals. Example: indexes 0 to 4 with the value at 1
        // removed leave 0, 2, 3, 4, which the loop rewrites to 0, 1, 2, 3.
        if (attributesToRemoveIds.Any())
        {
            // remove non visible
            Attributes.RemoveAll(a => attributesToRemoveIds.Contains(a.Attribute.Id));
            for (var i = 0; i < Attributes.Count; i++)
                Attributes[i].AttributeIndex = i;
        }

        // update dictionaries
        foreach (var attr in Attributes)
        {
            // Unlike the earlier lookups there is no null check, so `dictionaries` must be
            // non-null here. Every value is refreshed, and one whose definition is no longer in
            // the list gets null.
            attr.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(d => d.Id == attr.Attribute.DictionaryDefinitionId);
        }

        // recalculate or add subattributes
        UpdateSubAttributes(issue, attributesVisibility, dictionaries, mapper);
    }

    /// <summary>
    /// Brings each visible parent's per-value child lists in line with its current selection. It
    /// adds an entry for each newly selected id, adds missing child values, and refreshes options,
    /// dictionaries, filters and layout. It then prunes children and drops entries whose id is no
    /// longer selected.
    /// </summary>
    public void UpdateSubAttributes(IssueDto issue, FormAttributesVisibilityDto attributesVisibility, List<DictionaryDefinitionVM> dictionaries, IMapper mapper)
    {
        foreach (var attr in attributesVisibility.VisibleFormAttributes)
        {
            if (!(attr.Children?.Any() == true))
                continue;

            // Parents that are visible but not in `Attributes` (for example, because
            // `UpdateAttributes` was skipped) are ignored.
            var existingAttribute = Attributes.FirstOrDefault(x => x.Attribute.Id == attr.Attribute.Id);

            if (existingAttribute == null)
                continue;

            // Guarantees a list to add to and to filter later in this method.
            existingAttribute.IdValueWithAttributesList ??= new();

            // Requires a non-null `IdValueList` on every parent that has children;
            // `ToFormAttributeValue` ensures this for values built from an issue.
            foreach (var selectedValue in existingAttribute.IdValueList)
            {
                // Entries are matched by id, so a value selected before keeps its child values and
                // only a newly selected id gets a new entry.
                var idValAttr = existingAttribute.IdValueWithAttributesList.FirstOrDefault(x => x.IdValue == selectedValue);
                if (idValAttr == null)
                {
                    idValAttr = new ValueWithAttributesVM
                    {
                        IdValue = selectedValue,
                    };
                    existingAttribute.IdValueWithAttributesList.Add(idValAttr);
                }

                // update indexes
                for (int i = 0; i < idValAttr.Attributes.Count; i++)
                {
                    // Renumbering before any appends keeps positions contiguous. Example: three
                    // existing children become 0, 1, 2, and a newly added child then gets 3.
                    idValAttr.Attributes[i].AttributeIndex = i;
                }

                // update visible subattributes
                foreach (var childAttribute in attr.Children)
                {
                    // An existing child keeps its entered value; only its options, dictionary and
                    // data filter are refreshed, and its layout is handled by the loop further
                    // down.
                    var existingChildAttribute = idValAttr.Attributes.FirstOrDefault(x => x.Attribute.Id == childAttribute.Attribute.Id);
                    if (existingChildAttribute != null)
                    {
                        if (childAttribute.ControlOptions.HasValue())
                            existingChildAttribute.ControlOptionsObject = JsonConvert.DeserializeObject<FormAttributeControlOptionsVM>(childAttribute.ControlOptions);


                        if (dictionaries != null)
                            existingChildAttribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == existingChildAttribute.Attribute.DictionaryDefinitionId);
                        existingChildAttribute.DataFilter = childAttribute.DataFilter;
                    }
                    else
                    {
                        var newAttribute = mapper.Map<FormAttributeValueVM>(childAttribute);
                        if (childAttribute.DefaultValue.HasValue())
                        {
                            // As in `UpdateAttributes`, the default is deserialized directly, so
                            // special defaults are not resolved for child values.
                            newAttribute = JsonConvert.DeserializeObject<FormAttributeValueVM>(childAttribute.DefaultValue);
                            mapper.Map(childAttribute, newAttribute);
                        }

                        if (childAttribute.ControlOptions.HasValue())
                        {
                            newAttribute.ControlOptionsObject = JsonConvert.DeserializeObject<FormAttributeControlOptionsVM>(childAttribute.ControlOptions);
                        }

                        if (dictionaries != null)
                            newAttribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == newAttribute.Attribute.DictionaryDefinitionId);

                        newAttribute.AttributeIndex = idValAttr.Attributes.Count;
                        newAttribute.LayoutOrderIndex = childAttribute.LayoutOrderIndex;
                        newAttribute.LayoutSectionNumber = childAttribute.LayoutSectionNumber;
                        newAttribute.FormAttributeTabId = childAttribute.FormAttributeTabId;
                        newAttribute.DataFilter = childAttribute.DataFilter;

                        if (dictionaries != null)
                            newAttribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == newAttribute.Attribute.DictionaryDefinitionId);
                        idValAttr.Attributes.Add(newAttribute);
                    }
                }

                // Children missing from `attr.Children` stay in the list here; layout is only
                // refreshed for those still present in the visible definitions.
                foreach (var attribute in idValAttr.Attributes)
                {
                    if (dictionaries != null)
                        attribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);

                    var visibleAttribute = attr.Children.FirstOrDefault(x => x.Attribute.Id == attribute.Attribute.Id);
                    if (visibleAttribute != null)
                    {
                        attribute.LayoutOrderIndex = visibleAttribute.LayoutOrderIndex;
                        attribute.LayoutSectionNumber = visibleAttribute.LayoutSectionNumber;
                        attribute.FormAttributeTabId = visibleAttribute.FormAttributeTabId;
                    }
                }
            }

            // update non visible IdValues - delete
            var subAttributesToRemoveIds = existingAttribute.IdValueWithAttributesList.Where(a => a != null && !existingAttribute.IdValueList.Any(x => x == a.IdValue)).Select(x => x.IdValue).ToList();

            // The block runs only when at least one entry's id is no longer selected. Inside it,
            // every entry is pruned against `VisibleSubAttributes`, including entries about to be
            // dropped, and the deselected entries are removed only after the loop.
            if (subAttributesToRemoveIds.Any())
            {
                // Remove hidden subattributes of single 
                foreach (var idValAttr in existingAttribute.IdValueWithAttributesList)
                {
                    // Matches on the parent form attribute's own `Id` (not `Attribute.Id`)
                    // together with the entry's value.
                    var childrenVisibility = attributesVisibility.VisibleSubAttributes.FirstOrDefault(x => x.ParentAttributeId == attr.Id && x.ParentAttributeValue == idValAttr.IdValue);
                    if (childrenVisibility != null)
                    {
                        // Compares by form attribute `Id`, unlike the `Attribute.Id` matching used
                        // earlier in this method.
                        idValAttr.Attributes.RemoveAll(x => !childrenVisibility.VisibleFormAttributes.Any(ca => ca.Id == x.Id));

                        // if id has subattributes but they don't exist - reload default values
                        var filtered =
                        childrenVisibility.VisibleFormAttributes
                        .Where(x => !idValAttr.Attributes.Any(y => y.Id == x.Id))
                        .ToList();

                        if (filtered.Any())
                        {
                            // Null reporter and null logged user mean reporter-based special
                            // defaults stay unresolved for these reloaded children.
                            var attributeValues = GetDefaultAttributeValues(filtered, dictionaries, null, mapper, null);
                            if (issue != null)
                            {
                                foreach (var attribute in attributeValues)
                                {
                                    // Uses the same configuration-item-or-asset matching as the
                                    // issue constructor, so a value stored on the issue's relation
                                    // overrides the reloaded default.
                                    var issueRelationAttributeValue =
                                    issue.IssueRelationIssue.Where(x => idValAttr.IdValue == (x.ConfigurationItemId ?? x.AssetId.GetValueOrDefault())).FirstOrDefault()?.AttributeValues
                                        ?.FirstOrDefault(y => y.AttributeId == attribute.Attribute.Id);
                                    if (issueRelationAttributeValue != null)
                                        attribute.AssingValues(issueRelationAttributeValue);
                                }
                            }
                            idValAttr.Attributes.AddRange(attributeValues);
                        }

                        foreach (var attribute in idValAttr.Attributes)
                        {
                            // Checks the definition id instead of the list, so `dictionaries` must
                            // be non-null whenever any child has a dictionary definition.
                            if (attribute.Attribute.DictionaryDefinitionId != null)
                                attribute.Attribute.DictionaryDefinition = dictionaries.FirstOrDefault(c => c.Id == attribute.Attribute.DictionaryDefinitionId);

                            var visibleAttribute = childrenVisibility.VisibleFormAttributes.FirstOrDefault(x => x.Attribute.Id == attribute.Attribute.Id);
                            if (visibleAttribute != null)
                            {
                                attribute.LayoutOrderIndex = visibleAttribute.LayoutOrderIndex;
                                attribute.LayoutSectionNumber = visibleAttribute.LayoutSectionNumber;
                                attribute.FormAttributeTabId = visibleAttribute.FormAttributeTabId;
                            }
                        }
                    }
                }
                // The removal happens outside the `foreach` over the same list, because changing a
                // `List` during enumeration makes the enumerator throw.
                existingAttribute.IdValueWithAttributesList.RemoveAll(a => subAttributesToRemoveIds.Contains(a.IdValue));
            }
            // Replaces the list with a copy holding the same entries in the same order.
            existingAttribute.IdValueWithAttributesList = existingAttribute.IdValueWithAttributesList.ToList();
        }
    }

    /// <summary>
    /// Maps the definition, then fills the value slot chosen by the attribute's system code. Single
    /// ids go to `IdValue`, multiple ids to `IdValueList`, text to `StringValue`, dates to
    /// `DateTimeValue` and flags to `BitValue`. The `else if` chain means only the first matching
    /// code applies. Attributes without a handled code read the issue's generic attribute values
    /// instead.
    /// </summary>
    private FormAttributeValueVM ToFormAttributeValue(FormAttributeDto a, IssueDto issue, IMapper mapper, List<DictionaryDefinitionVM> dictionaries, Guid? loggedUserId = null)
    {
        var value = mapper.Map<FormAttributeValueVM>(a);
        // Both status codes read `IssueStatusId`. Reporter and service recipient are wrapped in
        // one-element lists through `GetValueOrDefault`, so a null id still yields a one-element
        // list.
        if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueType)
            value.IdValue = issue.IssueTypeId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueCategory)
            value.IdValue = issue.IssueCategory?.Id;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueStatus ||
                 a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueCloseStatus)
            value.IdValue = issue.IssueStatusId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssuePriority)
            value.IdValue = issue.IssuePriorityId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueUrgency)
            value.IdValue = issue.IssueUrgencyId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueImpact)
            value.IdValue = issue.IssueImpactId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueSubject)
            value.StringValue = issue.Subject;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterEmail)
            value.StringValue = issue.ReporterEmail;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterPhoneNumber)
            value.StringValue = issue.ReporterPhoneNumber;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDescription)
            value.StringValue = issue.Description;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReservationTo)
            value.DateTimeValue = issue.IssueReservationTo;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReservationFrom)
            value.DateTimeValue = issue.IssueReservationFrom;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReservationDate)
            value.DateTimeValue = issue.IssueReservationDate;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAllDayReservation)
            value.BitValue = issue.IssueAllDayReservation;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssuePlannedChangeDate)
            value.DateTimeValue = issue.PlannedChangeDate;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueArchivedDate)
            value.DateTimeValue = issue.ArchivedDate;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDueDate)
            value.DateTimeValue = issue.DueDate;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDueDateSLA)
            value.DateTimeValue = issue.DueDateSLA;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueSuspendedToDate)
            value.DateTimeValue = issue.SuspendedToDate;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporter)
            value.IdValueList = new() { issue.ReporterId.GetValueOrDefault() };
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssigneeGroup)
            value.IdValue = issue.AssigneeGroupId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueObserverGroup)
        {
            // A null collection leaves the mapped `IdValueList` untouched; the final step replaces
            // null with an empty list.
            if (issue.ObserverGroups != null)
                value.IdValueList = issue.ObserverGroups.Select(x => x.Id).ToList();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueDocuments)
        {
            if (issue.Documents != null)
                value.IdValueList = issue.Documents.Select(x => x.Id).ToList();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueIssue)
        {
            if (issue.Issues != null)
                value.IdValueList = issue.Issues.Select(x => x.Id).ToList();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueChildIssue)
        {
            if (issue.ChildIssues != null)
                value.IdValueList = issue.ChildIssues.Select(x => x.Id).ToList();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueParentIssue)
        {
            if (issue.ParentIssues != null)
                value.IdValueList = issue.ParentIssues.Select(x => x.Id).ToList();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueCostCenters)
        {
            if (issue.CostCenters != null)
                value.IdValueList = issue.CostCenters.Select(x => x.Id).ToList();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueProducts)
        {
            if (issue.Products != null)
                value.IdValueList = issue.Products.Select(x => x.Id).ToList();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueProjects)
        {
            if (issue.Projects != null)
                value.IdValueList = issue.Projects.Select(x => x.Id).ToList();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueServiceCompanies)
        {
            if (issue.ServiceCompanies != null)
                value.IdValueList = issue.ServiceCompanies.Select(x => x.Id).ToList();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueOrganization)
        {
            if (issue.Organizations != null)
                value.IdValueList = issue.Organizations.Select(x => x.Id).ToList();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterOrganization)
            value.IdValue = issue.ReporterOrganizationId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterOrganizationContact)
            value.IdValueList = issue.ReporterOrganizationContacts.Select(x => x.Id).ToList();
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterLocation)
            value.StringValue = issue.ReporterLocation;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterCostCenter)
            value.StringValue = issue.ReporterCostCenter;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterLocationStructure)
            value.IdValue = issue.ReporterLocationStructureId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipient)
            value.IdValueList = new() { issue.ServiceRecipientId.GetValueOrDefault() };
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipientLocationStructure)
            value.IdValue = issue.ServiceRecipientLocationStructureId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipientOrganizationalStructure)
            value.IdValue = issue.ServiceRecipientOrganizationalStructureId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAttachments)
        {
            if (issue.FileAttachments != null)
            {
                // The ids and the comma-joined file names are both taken from the same collection,
                // so they stay in the same order.
                value.IdValueList = issue.FileAttachments.Select(x => x.Id).ToList();
                value.StringValue = string.Join(",", issue.FileAttachments.Select(x => x.Name));
            }
            // Set even when there are no attachments, so the value always carries the issue id.
            value.IdValue = issue.Id;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssets)
        {
            // Assets, configuration items, persons, location and organizational structure are read
            // from the issue's generic attribute values by attribute id. With no stored entry,
            // both fields become null.
            value.IdValueList = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == a.Attribute.Id)?.DictionaryValueIds;
            value.StringValue = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == a.Attribute.Id)?.StringValue;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems)
        {
            value.IdValueList = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == a.Attribute.Id)?.DictionaryValueIds;
            value.StringValue = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == a.Attribute.Id)?.StringValue;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueTags)
        {
            if (issue.Tags != null)
            {
                value.IdValueList = issue.Tags.Select(x => x.TagId).ToList();
                // Tag titles are joined with comma and space; `Tag` must be loaded on every entry.
                value.StringValue = string.Join(", ", issue.Tags.Select(x => x.Tag.Title).ToList());
            }
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueCommunicationChannel)
            value.IdValue = issue.CommunicationChannelId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssuePersons)
        {
            value.IdValueList = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == a.Attribute.Id)?.DictionaryValueIds;
            value.StringValue = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == a.Attribute.Id)?.StringValue;
        }
        //person
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson)
        {
            if (issue.AssigneePersons != null)
                value.IdValueList = issue.AssigneePersons.Select(x => x.Id).ToList();
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueObserverPerson)
        {
            if (issue.ObserverPersons != null)
                value.IdValueList = issue.ObserverPersons.Select(x => x.Id).ToList();
        }
        //location
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueLocationStructure)
        {
            value.IdValueList = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == a.Attribute.Id)?.DictionaryValueIds;
            value.StringValue = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == a.Attribute.Id)?.StringValue;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueOrganizationalStructure)
        {
            value.IdValueList = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == a.Attribute.Id)?.DictionaryValueIds;
            value.StringValue = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == a.Attribute.Id)?.StringValue;
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterUserGroup)
            value.IdValue = issue.ReporterUserGroupId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueKnowledgeBasePost)
            value.IdValueList = issue.KnowledgeBasePostIds;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueWorkLogType)
        {
            var workLogType = issue.AttributeValues.FirstOrDefault(x => x.AttributeId == a.Attribute.Id)?.StringValue;
            // The stored text is parsed with the `Guid` string constructor: null or empty gives
            // null, and non-GUID text throws `FormatException`.
            value.IdValue = string.IsNullOrEmpty(workLogType) ? null : new(workLogType);
        }
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAuthorAgent)
            value.IdValue = issue.AuthorAgentId;
        else if (a.Attribute.SystemAttributeCode == SystemAttributeCode.IssueExternalKey)
            value.StringValue = issue.ExternalKey;
        else
        {
            // Fallback for attributes without a system code handled above: the stored value, if
            // any, is copied onto the mapped object.
            var attributeValue = issue.AttributeValues.FirstOrDefault(c => c.AttributeId == a.Attribute.Id);
            value.AssingValues(attributeValue);
            // The default applies only when the issue has no stored entry at all for this
            // attribute; a stored empty value blocks it.
            if ((attributeValue == null) && a.DefaultValue.HasValue())
            {
                // The issue's own reporter resolves the "logged in user" defaults, and the
                // definition is mapped back on top as in the constructors.
                value = PrepareDefaultValue(a, issue.Reporter, dictionaries, loggedUserId);
                mapper.Map(a, value);
            }
        }

        // Guarantees a non-null list, which the constructor's child loop and `UpdateSubAttributes`
        // iterate without checks.
        if (value.IdValueList == null)
            value.IdValueList = new();
        return value;
    }

    /// <summary>
    /// Deserializes the definition's JSON default, then resolves special values against the
    /// reporter or the logged user. It also remaps dictionary and reference defaults that point at
    /// a reporter attribute. Each rule applies only to its system code or data type, and a missing
    /// reporter leaves the deserialized value unchanged.
    /// </summary>
    private static FormAttributeValueVM PrepareDefaultValue(
        FormAttributeDto attribute,
        PersonDto reporter,
        List<DictionaryDefinitionVM> dictionaries,
        Guid? loggedUserId = null)
    {
        var value = JsonConvert.DeserializeObject<FormAttributeValueVM>(attribute.DefaultValue);
        if (attribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporter &&
        value.SpecialValue == SpecialAttributeValue.LoggedInUser.ToStringValue() &&
        reporter != null)
            value.IdValueList = new() { reporter.Id };

        // Fills the logged user only when the default's list exists and is empty, so a default
        // that already names people keeps them.
        if (attribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssigneePerson &&
        value.SpecialValue == SpecialAttributeValue.LoggedInUser.ToStringValue() &&
        loggedUserId.HasValue &&
        value.IdValueList != null && !value.IdValueList.Any())
        {
            value.IdValueList = new() { loggedUserId.Value };
        }

        if (attribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueOrganizationalStructure &&
        value.SpecialValue == SpecialAttributeValue.LoggedInUser.ToStringValue())
        {
            // Only the reporter's first organization entry is consulted; if it has no
            // organizational structure, the default stays as deserialized.
            if (reporter != null && reporter.OrganizationPerson?.FirstOrDefault()?.OrganizationalStructureId != null)
                value.IdValueList = new() { reporter.OrganizationPerson.FirstOrDefault().OrganizationalStructureId.GetValueOrDefault() };
        }

        if ((attribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReporterLocationStructure ||
             attribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueServiceRecipientLocationStructure)
             && value.SpecialValue == SpecialAttributeValue.LoggedInUser.ToStringValue())
        {
            // These two codes take a single id in `IdValue`, while the location structure code
            // below fills a one-element `IdValueList`.
            if (reporter != null && reporter.OrganizationPerson?.FirstOrDefault()?.LocationStructureId != null)
                value.IdValue = reporter.OrganizationPerson.FirstOrDefault().LocationStructureId.GetValueOrDefault();
        }

        if (attribute.Attribute.SystemAttributeCode == SystemAttributeCode.IssueLocationStructure &&
        value.SpecialValue == SpecialAttributeValue.LoggedInUser.ToStringValue())
        {
            if (reporter != null && reporter.OrganizationPerson?.FirstOrDefault()?.LocationStructureId != null)
                value.IdValueList = new() { reporter.OrganizationPerson.FirstOrDefault().LocationStructureId.GetValueOrDefault() };
        }

        if (attribute.Attribute.DataType == AttributeDataType.DictionaryValue)
        {
            // The default's dictionary id is first treated as a reporter attribute id. Example:
            // default X, and the reporter has a value for attribute X with dictionary value D, so
            // the result is D (or the first of its id list). Otherwise X is kept if some
            // dictionary contains a value X, and cleared if not. That check needs `dictionaries`
            // to be non-null.
            if (value.DictionaryValueId.HasValue)
            {
                if (reporter != null && reporter.AttributeValues.Any(x => x.AttributeId == (value.DictionaryValueId.HasValue ? value.DictionaryValueId.Value : Guid.Empty)))
                    value.DictionaryValueId = reporter.AttributeValues.Where(x => x.AttributeId == (value.DictionaryValueId.HasValue ? value.DictionaryValueId.Value : Guid.Empty)).Select(x => x.DictionaryValueId ?? x.DictionaryValueIds?.Cast<Guid?>().FirstOrDefault()).FirstOrDefault();
                else if (dictionaries.Any(d => d.Values.Any(v => v.Id == (value.DictionaryValueId.HasValue ? value.DictionaryValueId.Value : Guid.Empty))))
                    return value;
                else
                    value.DictionaryValueId = null;
            }

        }

        // A GUID in the default text is treated as a reporter attribute id. With a reporter, the
        // text becomes that attribute's string value, or "" when the reporter has none; without a
        // reporter, the GUID text stays.
        if (attribute.Attribute.DataType == AttributeDataType.Reference && Guid.TryParse(value.StringValue, out Guid attributeId))
        {
            if (reporter != null)
                value.StringValue = reporter.AttributeValues.FirstOrDefault(x => x.AttributeId == attributeId)?.StringValue ?? "";
        }
        return value;
    }

    /// <summary>
    /// Kopírování hodnoty ze stringového slovníku do numeric hodnoty.
    /// Cílem je umožnit sestavení a zobrazení grafu v RI.
    /// </summary>
    /// <param name="dictionaries"></param>
    public void CopyStringDictionaryValueToNumeric(List<DictionaryDefinitionVM> dictionaries)
    {
        foreach (var a in Attributes)
        {
            if (a.Attribute != null)
            {
                if (a.Attribute.DictionaryDefinitionId.HasValue)
                {
                    // `dictionaries` must be non-null whenever any attribute has a dictionary
                    // definition id.
                    var dd = dictionaries.Where(x => x.Id == a.Attribute.DictionaryDefinitionId).FirstOrDefault();

                    // overit dictionary value type na string
                    if (dd != null && dd.DictionaryValueType == (int)Pelbefen.Shared.DictionaryValueType.Text)
                    {
                        // `float.TryParse` uses the current culture; text that does not parse,
                        // such as "abc", leaves `NumericValue` as it was.
                        if (float.TryParse(a.StringValue, out float numericValue))
                        {
                            a.NumericValue = numericValue;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only on status and priority actions, writing the parameter id onto the first attribute
    /// with the matching system code. `Attributes` must already be filled, since an absent
    /// attribute makes the action a no-op.
    /// </summary>
    public void FillAttributesFromActionParameters()
    {
        if (this.ActionType != null && !string.IsNullOrEmpty(this.ActionParameters))
        {
            if (this.ActionType == (int)Pelbefen.Shared.RuleActionTypeEnum.SetTicketStatus)
            {
                var attr = Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueStatus);
                if (attr != null)
                {
                    // The parameters are parsed only once a target attribute exists, so malformed
                    // JSON goes unnoticed when the form lacks a status field.
                    var param = JsonConvert.DeserializeObject<SetIssueStatusParamsVM>(this.ActionParameters);
                    attr.IdValue = param.IssueStatusId;
                }
            }
            else if (this.ActionType == (int)Pelbefen.Shared.RuleActionTypeEnum.SetTicketPriority)
            {
                var attr = Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssuePriority);
                if (attr != null)
                {
                    var param = JsonConvert.DeserializeObject<SetIssuePriorityParamsVM>(this.ActionParameters);
                    attr.IdValue = param.IssuePriorityId;
                }
            }
        }
    }
}
