/*
 * Answers an anonymous request for one help-desk issue by its access key and returns it as an
 * IssueDto inside a CommandResult. Handle decodes the key, opens a per-tenant context, and
 * impersonates the "anonymous.user" login and its default identity. It resolves the issue id from
 * the key, loads the issue as that user, and refuses it unless the anonymous identity's person is
 * the author. Optional relations named in request.With are then loaded onto the entities, and the
 * local mapFunction finally turns each issue into a DTO with names translated to the context's
 * user language.
 */
using AutoMapper;
using MediatR;
using Microsoft.IdentityModel.Tokens;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Users;
using System.Security.Claims;
using Pelbefen.Domain.Entities.AssetManagement.Assets;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers;

public class GetAnonymousIssueQueryHandler : IRequestHandler<GetAnonymousIssueQuery, ICommandResult>
{
    /// <summary>
    /// Maps Issue entities to IssueDto inside mapFunction.
    /// </summary>
    private readonly IMapper mapper;
    /// <summary>
    /// Used only to fetch issue data access levels, and that result is not read later.
    /// </summary>
    private readonly UserConditionalGroupService conditionalService;
    /// <summary>
    /// Creates the per-tenant data context that Handle opens and disposes for each request.
    /// </summary>
    private readonly DAOContextFactory contextFactory;

    public GetAnonymousIssueQueryHandler(IMapper mapper, UserConditionalGroupService conditionalService, DAOContextFactory contextFactory)
    {
        this.mapper = mapper;
        this.conditionalService = conditionalService;
        this.contextFactory = contextFactory;
    }

    /// <summary>
    /// Every refusal returns Unauthorized with the same message, so a caller cannot tell a bad key
    /// from an issue by another author.
    /// </summary>
    public async Task<ICommandResult> Handle(GetAnonymousIssueQuery request, CancellationToken cancellationToken)
    {
        // The key arrives Base64Url-encoded and is replaced in place by its decoded text, so every
        // later use of request.AccessKey sees the decoded form.
        request.AccessKey = Microsoft.IdentityModel.Tokens.Base64UrlEncoder.Decode(request.AccessKey);
        // The context is disposed when Handle returns, so all repository calls below must finish
        // before then, including the deferred mapping in result.Convert.
        using var _context = contextFactory.CreateContextForHorizon(request.TenantId);
        // Takes the first login found for "anonymous.user" with its domain controller and default
        // identity, and expects at least one to exist.
        var defaultUser = (await _context.UserLoginRepository.GetAllByUsernameWithDefaultIdentityAndDomainController("anonymous.user", new DataQuery().AddWith("DomainController").AddWith("DefaultUserIdentity"))).Data[0];
        // DefaultUserIdentityId is nullable and read with .Value, so the anonymous login must have
        // a default identity or this line throws.
        var defaultUserIdentity = (await _context.UserIdentityRepository.GetWithPermissionsAsync(defaultUser.DefaultUserIdentityId.Value)).Data[0];
        // All later access checks use this anonymous user and identity rather than any caller
        // identity.
        var impersonatingService = new ImpersonationCallingUserService(defaultUser, defaultUserIdentity);

        // Each flag both tests and strips its name from With, so the request later passed to
        // IssueRepository.GetAsync no longer holds these names; for example With
        // ["Documents","Status"] gives withDocs true and leaves ["Status"], and a null With leaves
        // every flag false.
        bool withDocs = request.With?.Remove("Documents") ?? false;
        bool withCostCenter = request.With?.Remove("CostCenters") ?? false;
        bool withOrg = request.With?.Remove("Organizations") ?? false;
        bool withServiceCompanies = request.With?.Remove("ServiceCompanies") ?? false;
        bool withAttributeList = request.With?.Remove("AttributeDictionaryReferenceValue") ?? false;
        bool withFileAttachments = request.With?.Remove("FileAttachments") ?? false;
        bool withLastComment = request.With?.Remove("LastComment") ?? false;
        bool withCI = request.With?.Remove("ConfigurationItems") ?? false;
        bool withAssets = request.With?.Remove("Assets") ?? false;
        bool withPersons = request.With?.Remove("Persons") ?? false;
        // Unlike the other flags this one only tests With, so "AssigneePersons" stays in the
        // request passed to the repository.
        bool withAssigneePersons = request.With?.Contains("AssigneePersons") ?? false;
        bool withProducts = request.With?.Remove("Products") ?? false;
        // When relation attribute definitions are requested, their label entries are added too, so
        // the labels translated in mapFunction come back loaded.
        if (request.With?.Contains("IssueRelationIssue.AttributeValues.Definition") == true)
            request.With?.Add("IssueRelationIssue.AttributeValues.Definition.Label.Entries");


        // All attribute definitions, read in full here; they are used only in the
        // configuration-item branch to build synthetic attribute values.
        var attributeList = (await _context.AttributeDefinitionDAORepository.GetAllAsync(0, 0, new DataQuery())).Data;

        var ll = await conditionalService.GetIssueDataAccessLevels();

        // A null id means the key matched no issue, which is reported as Unauthorized rather than
        // as not found.
        var id = await IssueAccessKeyService.ResolveIssueIdAsync(_context, request.TenantId, request.AccessKey);
        if (id == null)
        {
            return new CommandResult(ResultStatus.Unauthorized, "User does not have required data access level.");
        }

        // Loads the issue as the impersonated anonymous user; the third argument is true when that
        // user is not an agent.
        DataAccessResult<Domain.Entities.HelpDdesk.Issue> result = await _context.IssueRepository.GetAsync(id.Value, impersonatingService.UserId, !impersonatingService.UserIsAgent(), null, request);

        var issueResult = result.Data;

        // An empty result is also treated as a lack of access.
        var rel = result.Data?.FirstOrDefault();

        if (rel == null)
        {
            return new CommandResult(ResultStatus.Unauthorized, "User does not have required data access level.");
        }

        // The author check runs only when the decoded key is not blank: the issue must have been
        // written by the person behind the anonymous identity.
        if (!string.IsNullOrWhiteSpace(request.AccessKey))
        {
            var firstIssue = result.Data?.FirstOrDefault();
            if (firstIssue != null)
            {
                if (firstIssue.AuthorId != defaultUserIdentity.PersonId)
                    return new CommandResult(ResultStatus.Unauthorized, "User does not have required data access level.");
            }
        }


        // Dictionary attributes on each issue and on each of its relations are mapped before any
        // enrichment or DTO mapping reads them.
        foreach (var issue in issueResult)
        {
            issue.MapDictionaryAttribute();

            if (issue.IssueRelationIssue != null)
                foreach (var rel2 in issue.IssueRelationIssue)
                {
                    rel2.MapDictionaryAttribute();
                }
        }

        // Declared here but run only at the return, through result.Convert, so it sees everything
        // the enrichment blocks below attach to the entities.
        IssueDto mapFunction(Domain.Entities.HelpDdesk.Issue x)
        {
            var issueDto = mapper.Map<IssueDto>(x);

            // Each lookup object's NameTranslated is filled from the entity's multilingual text in
            // the context's language; the DTO check guards against a missing lookup.
            if (issueDto.IssueCategory != null)
            {
                issueDto.IssueCategory.NameTranslated = x.IssueCategory?.Name?.GetText(_context.UserLanguage);
                issueDto.IssueCategory.DescriptionTranslated = x.IssueCategory?.Description?.GetText(_context.UserLanguage);
                issueDto.IssueCategory.FullPathNameTranslated = x.IssueCategory?.FullPathName?.GetText(_context.UserLanguage);
            }
            if (issueDto.CommunicationChannel != null)
            {
                issueDto.CommunicationChannel.NameTranslated = x.CommunicationChannel?.Name?.GetText(_context.UserLanguage);
            }
            if (issueDto.IssueStatus != null)
            {
                issueDto.IssueStatus.NameTranslated = x.IssueStatus?.Name?.GetText(_context.UserLanguage);
            }
            if (issueDto.IssuePriority != null)
            {
                issueDto.IssuePriority.NameTranslated = x.IssuePriority?.Name?.GetText(_context.UserLanguage);
            }
            if (issueDto.IssueUrgency != null)
            {
                issueDto.IssueUrgency.NameTranslated = x.IssueUrgency?.Name?.GetText(_context.UserLanguage);
            }
            if (issueDto.IssueImpact != null)
            {
                issueDto.IssueImpact.NameTranslated = x.IssueImpact?.Name?.GetText(_context.UserLanguage);
            }
            if (issueDto.IssueRelationIssue != null)
            {
                foreach (var rel in issueDto.IssueRelationIssue)
                {
                    if (rel.AttributeValues != null)
                        foreach (var attribute in rel.AttributeValues)
                        {
                            if (attribute.Attribute != null)
                            {
                                // Label is not null-checked, so a relation attribute whose
                                // Attribute is set must have a Label.
                                attribute.Attribute.LabelTranslated = attribute.Attribute.Label.GetText(_context.UserLanguage);
                            }
                        }
                }
            }

            return issueDto;
        }

        // Every enrichment block below issues its own query per issue and overwrites the matching
        // collection on the entity.
        if (withDocs)
        {
            foreach (var issue in issueResult)
            {
                var documents = await _context.DocumentRepository.GetAllAssociatedWithIssueAsync(issue.Id, new DataQuery());
                issue.Documents = documents.Data;
            }
        }

        if (withCostCenter)
        {
            foreach (var issue in issueResult)
            {
                var result2 = await _context.CostCenterRepository.GetAllAssociatedWithIssueAsync(issue.Id, new DataQuery());
                issue.CostCenters = result2.Data;
            }
        }
        if (withProducts)
        {
            foreach (var issue in issueResult)
            {
                var result2 = await _context.IssueRelationRepository.GetAllProductsOfIssueAsNoTracking(issue.Id);
                issue.Products = result2;
            }
        }
        if (withOrg)
        {
            foreach (var issue in issueResult)
            {
                var result2 = await _context.OrganizationsRepository.GetAllAssociatedWithIssue(issue.Id, OrganizationRelationContextCode.Organization);
                issue.Organizations = result2.Data;
            }
        }
        if (withServiceCompanies)
        {
            foreach (var issue in issueResult)
            {
                var result2 = await _context.OrganizationsRepository.GetAllAssociatedWithIssue(issue.Id, OrganizationRelationContextCode.ServiceCompany);
                issue.ServiceCompanies = result2.Data;
            }
        }
        // Assignees are taken from already loaded relations whose context system code is Assignee
        // and which carry a loaded Person; no extra query runs, and IssueRelationIssue must not be
        // null here.
        if (withAssigneePersons)
        {
            foreach (var issue in issueResult)
            {
                issue.AssigneePersons = issue.IssueRelationIssue
                    .Where(x => x.PersonId.HasValue && x.Person != null && x.IssueRelationContext?.SystemCode == IssuePersonRelationContextCode.Assignee)
                    .Select(x => x.Person)
                    .ToList();
            }
        }
        // Dictionary definitions with their values are loaded once and reused for every issue and
        // relation below.
        if (withAttributeList)
        {
            var query = new DataQuery();
            query.AddWith("Values");
            var dictionaryDefinitionList = _context.DictionaryDefinitionRepository.GetAllAsync(query).Result.Data;
            foreach (var issue in issueResult)
            {
                foreach (var attribute in issue.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId.HasValue))
                {
                    // A single-value dictionary attribute takes the text of its chosen value; if
                    // the definition or the value is not found, StringValue is set to null.
                    attribute.StringValue = dictionaryDefinitionList.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                }

                // For multi-valued dictionary attributes each id in DictionaryValueIds is joined
                // to its value text in id order, ids without a value are dropped, and a missing
                // definition gives an empty string; for example ids [a,b] with values a="Red",
                // b="Blue" give "Red,Blue".
                foreach (var attribute in issue.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                {
                    var dictionaryDefinition = dictionaryDefinitionList.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values;

                    attribute.StringValue = dictionaryDefinition == null ? string.Empty : string.Join(",", (attribute.DictionaryValueIds ?? new List<Guid>()).Join(dictionaryDefinition, id => id, val => val.Id, (id, val) => val.Value));
                }

                // String-typed choice attributes simply join their StringValueList with commas,
                // and a null list gives an empty string.
                foreach (var attribute in issue.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                {
                    attribute.StringValue = string.Join(",", (attribute.StringValueList ?? new List<string>()));
                }

                // Relations are handled like the issue, except the multi-value joins here cover
                // only MultiSelect and CheckBoxGroup controls.
                if (issue.IssueRelationIssue != null)
                    foreach (var rel2 in issue.IssueRelationIssue)
                    {
                        foreach (var attribute in rel2.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId.HasValue))
                        {
                            attribute.StringValue = dictionaryDefinitionList.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                        }

                        foreach (var attribute in rel2.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.CheckBoxGroup)))
                        {
                            var dictionaryDefinition = dictionaryDefinitionList.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values;

                            attribute.StringValue = dictionaryDefinition == null ? string.Empty : string.Join(",", (attribute.DictionaryValueIds ?? new List<Guid>()).Join(dictionaryDefinition, id => id, val => val.Id, (id, val) => val.Value));
                        }

                        foreach (var attribute in rel2.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.CheckBoxGroup)))
                        {
                            attribute.StringValue = string.Join(",", (attribute.StringValueList ?? new List<string>()));
                        }
                    }
            }
        }

        if (withCI)
        {
            foreach (var issue in issueResult)
            {
                // Relations naming a configuration item without an attribute are the issue's own
                // items; those with an attribute id are turned into attribute values below.
                var issuesCIIds = issue.IssueRelationIssue.Where(x => x.ConfigurationItemId.HasValue).Where(x => !x.AttributeId.HasValue).Select(x => x.ConfigurationItemId.Value).ToList();

                var ci = await _context.ConfigurationItemRepository.GetAsync(issuesCIIds);

                issue.ConfigurationItems = ci.Data;

                // One synthetic attribute value is built for each attribute definition that any
                // configuration-item relation of this issue points at.
                foreach (var attributeDefinition in attributeList.Where(a =>
                    issue.IssueRelationIssue.Any(x => x.ConfigurationItemId.HasValue && x.AttributeId == a.Id)))
                {
                    var att = new Domain.Entities.HelpDesk.IssueAttributeValue
                    {
                        Id = Guid.NewGuid(),
                        DataType = attributeDefinition.DataType,
                        AttributeId = attributeDefinition.Id,
                        Attribute = attributeDefinition,
                        DictionaryValueIds = issue.IssueRelationIssue
                            .Where(x => x.ConfigurationItemId.HasValue && x.AttributeId == attributeDefinition.Id)
                            .Select(x => x.ConfigurationItemId.Value).ToList()
                    };
                    // The text is the names of the loaded configuration items among those ids
                    // joined by ", "; ids missing from issue.ConfigurationItems, which holds only
                    // items related without an attribute, add no name.
                    att.StringValue = string.Join(", ", issue.ConfigurationItems.Where(x => att.DictionaryValueIds.Contains(x.Id)).Select(x => x.Name));

                    // The new value is added to the entity's AttributeValues, so it reaches the
                    // DTO through the mapper.
                    issue.AttributeValues.Add(att);
                }
            }
        }

        if (withAssets)
        {
            foreach (var issue in issueResult)
            {
                var asset = await _context.AssetRepository.GetAllAssociatedWithIssue(issue.Id);
                issue.Assets = asset.Data;
            }
        }


        if (withFileAttachments)
        {
            foreach (var issue in issueResult)
            {
                // This repository call is synchronous and receives a null query.
                var res = _context.FileResourceRepository.GetAllAssociatedWithIssue(issue.Id, null);
                issue.FileAttachments = res.Data;
            }
        }

        if (withPersons)
        {
            foreach (var issue in issueResult)
            {
                // Only person relations without a relation context are loaded as the issue's
                // Persons; assignees and other context-bound relations are left out.
                var personRelationIds = issue.IssueRelationIssue
                   .Where(x => x.PersonId.HasValue
                               && !x.IssueRelationContextId.HasValue)
                   .Select(x => x.PersonId.Value).ToList();

                var persons = await _context.PersonDAORepository.GetAsNoTrackingAsync(personRelationIds, new DataQuery());
                issue.Persons = persons.Data;
            }
        }

        // Converts the loaded issues with mapFunction and wraps them in a successful
        // CommandResult.
        return new CommandResult(result.Convert(mapFunction));
    }
}
