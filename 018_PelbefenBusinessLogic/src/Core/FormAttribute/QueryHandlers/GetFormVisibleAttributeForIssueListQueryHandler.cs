/*
 * Works out which attributes of an issue form are visible for the values the caller has entered so
 * far, and which child attributes are visible under each selected configuration item. Handle loads
 * the form's attributes with their conditions and children, then repeatedly builds a transient
 * Issue from the request's values through MapAttributes, checks each attribute's conditions
 * against it and drops the values of hidden attributes, until the visible set stops changing or
 * ten passes are used. Once the set is stable, each visible parent with children has its
 * form-placeholder children expanded into the attributes of a matching relation form. Child
 * conditions are then checked against a transient IssueRelation, and both lists are returned in
 * one DTO. The request's own value list is edited along the way.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;

using static Pelbefen.Shared.AttributeDataTypeExtensions;
using static Pelbefen.Shared.SystemAttributeCode;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.QueryHandlers;

/// <summary>
/// Served through MediatR; the base class supplies the context and mapper, and the repository
/// override below points it at form attributes.
/// </summary>
public class GetFormVisibleAttributeForIssueListQueryHandler : GetListQueryHandler<GetFormVisibleAttributeForIssueListQuery, Domain.Entities.Forms.FormAttribute>, IRequestHandler<GetFormVisibleAttributeForIssueListQuery, ICommandResult>
{
    /// <summary>
    /// The calling user is passed into every condition check and is also used to fill in a missing
    /// reporter organization.
    /// </summary>
    private readonly ICallingUserService _user;
    private readonly ILogger<GetFormVisibleAttributeForIssueListQueryHandler> _logger;

    public GetFormVisibleAttributeForIssueListQueryHandler(DAOContext context, ICallingUserService userService, IMapper mapper, ILogger<GetFormVisibleAttributeForIssueListQueryHandler> logger) : base(context, mapper)
    {
        _user = userService;
        _logger = logger;
    }
    protected override IReadDAORepository<Domain.Entities.Forms.FormAttribute> GetReadDAORepository()
    {
        return _context.FormAttributeRepository;
    }

    /// <summary>
    /// Precondition: when FormId is null, IssueTypeId must have a value, since it is read with
    /// .Value for the type-based lookup.
    /// </summary>
    public override async Task<ICommandResult> Handle(GetFormVisibleAttributeForIssueListQuery request, CancellationToken cancellationToken)
    {
        // The request also serves as the data query for the form-attribute load, so these includes
        // bring in conditions and the children's conditions and attributes that the visibility
        // checks read later.
        request.AddWith("FormAttributeCondition");
        request.AddWith($"{nameof(Domain.Entities.Forms.FormAttribute.Children)}.{nameof(Domain.Entities.Forms.FormAttribute.FormAttributeCondition)}");
        request.AddWith($"{nameof(Domain.Entities.Forms.FormAttribute.Children)}.{nameof(Domain.Entities.Forms.FormAttribute.Attribute)}");

        var conditionFactory = new SubjectConditionFactory();
        // Loaded once and shared by MapAttributes and the child-relation mapping, so neither of
        // them queries definitions again.
        var attributeDefinitions = (await _context.AttributeDefinitionDAORepository.GetAllAsync()).Data;

        List<Domain.Entities.Forms.FormAttribute> unfilteredFormAttributes;
        if (request.FormId != null)
        {
            unfilteredFormAttributes = (await _context.FormAttributeRepository.GetAllAsync(request.FormId.Value, null, request)).Data;
        }
        else
        {
            unfilteredFormAttributes = (await _context.FormAttributeRepository.GetAllForType((int)request.FormDefinitionType, request.IssueTypeId.Value, request)).Data;
        }

        // Sorted ids of the attributes visible in the previous pass; it starts empty, so a first
        // pass with any visible attribute always counts as a change and forces at least a second
        // pass.
        List<Guid> validFormAttributes = new List<Guid>();
        const int maxIterations = 10;
        for (int i = 0; i != maxIterations; i++)
        {
            List<Domain.Entities.Forms.FormAttribute> visibleFormAttributes;
            // Rebuilt on each pass because the value list may have shrunk, so conditions are
            // judged only on values that are still valid.
            Issue issue = new Issue
            {
                Id = request.IssueId.GetValueOrDefault(),
                IssueCategoryId = request.IssueCategoryId,
                IssueStatusId = request.IssueStatusId
            };

            await MapAttributes(issue, request.AttributeValueList, attributeDefinitions);

            // An attribute is kept when none of its conditions fails, so an attribute with no
            // conditions is always kept.
            visibleFormAttributes = unfilteredFormAttributes.Where(attribute => !IsInVisibleScope(attribute)).ToList();

            var dependendAttributesChanged = !validFormAttributes.SequenceEqual(visibleFormAttributes.Select(x => x.AttributeId).OrderBy(x => x));
            validFormAttributes = visibleFormAttributes.Select(x => x.AttributeId).OrderBy(x => x).ToList();
            if (dependendAttributesChanged)
            {
                // Values of attributes that are now hidden, or that are not on the form at all,
                // are removed from the request, because another attribute's condition may depend
                // on them. Example: hiding attribute A removes its value, which may in turn hide B
                // on the next pass.
                request.AttributeValueList.RemoveAll(val => !visibleFormAttributes.Any(va => va.AttributeId == val.AttributeId));
                continue;
            }
            else
            {
                var data = new FormAttributesVisibilityDto();
                data.VisibleFormAttributes = mapper.Map<List<FormAttributeDto>>(visibleFormAttributes);

                foreach (var parentAttr in visibleFormAttributes.Where(x => x.Children?.Any() == true))
                {
                    // The parent's entry in the value list holds the selected item ids; when there
                    // is no entry, attrValues is null and the parent is skipped after the lookup.
                    var attRelation = request.AttributeValueList.FirstOrDefault(x => x.AttributeId == parentAttr.AttributeId);
                    var attrValues = attRelation?.IdValueList;
                    var configurationItems = (await _context.ConfigurationItemRepository.GetAsync(attrValues)).Data;
                    configurationItems = configurationItems.OrderBy(x => x.Name).ToList();

                    if (attrValues == null)
                    {
                        continue;
                    }

                    // The parent's selection is rewritten to the ids of the returned items in name
                    // order, so the sub-attribute entries below follow that same order.
                    attRelation.IdValueList = configurationItems.Select(x => x.Id).ToList();

                    foreach (var attrVal in configurationItems.Select(x => x.Id))
                    {
                        var childAttributes = parentAttr.Children.ToList();
                        // Snapshot of the shared children's layout, taken before any placeholder
                        // shifts them, so it can be put back after this item.
                        var originalLayout = childAttributes.Select(c => (Child: c, c.LayoutOrderIndex, c.LayoutSectionNumber)).ToList();
                        var placeholders = childAttributes.Where(c => c.Attribute.DataType.IsFormPlaceholder()).ToList();

                        foreach (var placeholder in placeholders)
                        {
                            var configurationItem = configurationItems.FirstOrDefault(x => x.Id == attrVal);

                            var cirtGetQuery = new GetCIRelationFormDefinitionListQuery()
                            {
                                CIRelationTypeId = parentAttr.Attribute.CIRelationTypeId.GetValueOrDefault()
                            };
                            // A CI-and-relation-type placeholder narrows the form lookup to the
                            // selected item itself, while a CI-type one narrows it to that item's
                            // type.
                            if (placeholder.Attribute.DataType == Shared.AttributeDataType.FormPlaceholderCIAndRelationType)
                            {
                                cirtGetQuery.ChildCIId = attrVal;
                            }
                            else if (placeholder.Attribute.DataType == Shared.AttributeDataType.FormPlaceholderCITypeAndRelationType)
                            {
                                cirtGetQuery.ChildCITypeId = configurationItem?.CITypeId;
                            }

                            var ciFormDefinitions = (await _context.FormDefinitionRepository.GetAllCIRelationTypeFormDefinition(cirtGetQuery)).Data;
                            // These two placeholder kinds take the first non-default relation form
                            // found, and any other placeholder kind takes the default one.
                            var challengingFormDef = placeholder.Attribute.DataType is Shared.AttributeDataType.FormPlaceholderCIAndRelationType or Shared.AttributeDataType.FormPlaceholderCITypeAndRelationType ? ciFormDefinitions.FirstOrDefault(x => x.Default == false) : ciFormDefinitions.FirstOrDefault(x => x.Default == true);

                            if (challengingFormDef?.Id != null)
                            {
                                var cirtForm = (await _context.FormAttributeRepository.GetAllAsync(challengingFormDef.Id, new DataQuery().AddWith($"{nameof(Domain.Entities.Forms.FormAttribute.Attribute)}").AddWith($"{nameof(Domain.Entities.Forms.FormAttribute.FormAttributeCondition)}"))).Data;
                                if (cirtForm.Any())
                                {
                                    // Taken before the placeholder is removed, so the
                                    // placeholder's own section still counts toward the section
                                    // count used as the modulus.
                                    var max = childAttributes.Max(x => x.LayoutSectionNumber);
                                    childAttributes.Remove(placeholder);
                                    // Read before the sub-attributes are shifted, so it is the
                                    // largest order index in the relation form.
                                    var placeholderOrderOffset = cirtForm.Max(x => x.LayoutOrderIndex);
                                    foreach (var subAttribute in cirtForm)
                                    {
                                        // The cirtForm entities are edited here; the shared
                                        // children shifted below get their layout back after each
                                        // selected item.
                                        subAttribute.LayoutOrderIndex += placeholder.LayoutOrderIndex;
                                        // Example: placeholder at order 3, relation form orders
                                        // 0,1,2 and max section 2 give orders 3,4,5 and sections
                                        // 2,1,2.
                                        subAttribute.LayoutSectionNumber = subAttribute.LayoutOrderIndex % max + 1;
                                    }
                                    foreach (var allSubAttribute in childAttributes)
                                    {
                                        // The minimum is read after the shift, so it equals the
                                        // placeholder's index plus the relation form's lowest
                                        // index. In the example above, children at order 3 or more
                                        // move up by 2 (3 becomes 5, 4 becomes 6).
                                        if (allSubAttribute.LayoutOrderIndex >= cirtForm.Min(x => x.LayoutOrderIndex))
                                        {
                                            allSubAttribute.LayoutOrderIndex += placeholderOrderOffset;
                                            allSubAttribute.LayoutSectionNumber = allSubAttribute.LayoutOrderIndex % max + 1;
                                        }
                                    }
                                    // The inserted attributes join the list so that the visibility
                                    // filter and the DTO below treat them like ordinary children.
                                    childAttributes.AddRange(cirtForm);
                                }
                            }
                        }
                        // Children are kept when their conditions pass for this selected item;
                        // placeholders that were not expanded are always left out.
                        var validSubAttributes = childAttributes.Where(subAttr => !IsInVisibleScopeOfParent(subAttr, parentAttr, attrVal)).Where(x => !x.Attribute.DataType.IsFormPlaceholder()).ToList();
                        data.VisibleSubAttributes.Add
                        (
                            new SubAttributesVisibilityDto
                            {
                                ParentAttributeId = parentAttr.Id,
                                ParentAttributeValue = attrVal,
                                VisibleFormAttributes = mapper.Map<List<FormAttributeDto>>(validSubAttributes)
                            }
                        );
                        // The originals are restored from the snapshot taken before this item's
                        // expansion, so the next item starts from the form's own layout.
                        foreach (var (child, orderIndex, sectionNumber) in originalLayout)
                        {
                            child.LayoutOrderIndex = orderIndex;
                            child.LayoutSectionNumber = sectionNumber;
                        }
                    }
                }

                // Returned on the first pass whose visible set equals the previous one.
                return new CommandResult(new DataAccessResult<FormAttributesVisibilityDto>(data));
            }

            // Returns true when at least one condition fails on this pass's issue; the caller
            // negates it to decide visibility.
            bool IsInVisibleScope(Domain.Entities.Forms.FormAttribute attribute)
            {
                return attribute.FormAttributeCondition.Any(condition =>
                    !conditionFactory.Create([issue], condition, _context, _user).CheckCondition());
            }

            bool IsInVisibleScopeOfParent(Domain.Entities.Forms.FormAttribute attribute, Domain.Entities.Forms.FormAttribute parentAttribute, Guid parentIdValue)
            {
                // The relation carries the issue id plus the selected item in the field that
                // matches the parent's system attribute code; any other parent code sets neither
                // field.
                var relation = new IssueRelation()
                {
                    IssueId = issue.Id
                };
                if (parentAttribute.Attribute.SystemAttributeCode == IssueConfigurationItems)
                {
                    relation.ConfigurationItemId = parentIdValue;
                }
                else if (parentAttribute.Attribute.SystemAttributeCode == IssueAssets)
                {
                    relation.AssetId = parentIdValue;
                }

                // The child values entered under this particular selected item, found by matching
                // the parent attribute and then the item id.
                var childAttributeValues = request.AttributeValueList
                    .FirstOrDefault(x => x.AttributeId == parentAttribute.AttributeId)
                    ?.IdValueWithAttributesList
                    ?.FirstOrDefault(x => x.IdValue == parentIdValue)
                    ?.Attributes;

                if (childAttributeValues != null)
                {
                    foreach (var val in childAttributeValues)
                    {
                        var childAttribute = attributeDefinitions.FirstOrDefault(x => x.Id == val.AttributeId);
                        relation.UpdateAttributeValue(childAttribute, val);
                    }
                }

                // A child without conditions counts as visible.
                if (!attribute.FormAttributeCondition.Any())
                {
                    return false;
                }

                // A condition counts as failing when the factory returns no checker or the check
                // does not return true.
                return attribute.FormAttributeCondition.Any(condition =>
                    conditionFactory.Create([relation], condition, _context, _user)?.CheckCondition() != true);
            }
        }

        // Reached only when all ten passes changed the visible set, so it never settled.
        return new CommandResult(Pelbefen.Utilities.ResultStatus.UnprocessableEntity, "Too many dependend attributes, validation takes to long.");
    }

    private async Task MapAttributes(Issue issue, List<AttributeValueForManipulationDto>? attributeValues, List<AttributeDefinition> avalaibleIssueAttributes)
    {
        var sequence = 0;
        // The sequence is advanced only for values whose definition was found, so the numbers stay
        // consecutive across the mapped values.
        foreach (var val in attributeValues)
        {
            var attributeDefinition = avalaibleIssueAttributes.Where(x => x.Id == val.AttributeId).FirstOrDefault();
            if (attributeDefinition != null)
            {
                issue.UpdateAttributeValue(attributeDefinition, val, sequence++);
            }
        }
        // When the values give no reporter organization, the first organization the calling user
        // belongs to is used, so organization-based conditions still have something to test
        // against.
        if (!issue.ReporterOrganizationId.HasValue)
        {
            var organizationPerson = (await _context.OrganizationPersonRepository.GetAllForPersonAsync(_user.UserId, new DataQuery())).Data;
            var organizationIds = organizationPerson.Where(x => x.OrganizationId.HasValue).Select(x => x.OrganizationId.Value).ToList();
            issue.ReporterOrganizationId = organizationIds?.FirstOrDefault();
        }
    }
}
