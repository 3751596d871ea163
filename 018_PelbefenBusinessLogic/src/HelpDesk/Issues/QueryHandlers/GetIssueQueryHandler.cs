/*
 * Answers a request for one help-desk ticket. It loads the issue through the issue repository
 * under the caller's identity and data access levels. It then fills the related collections and
 * display texts picked by the request's With keys, and maps the result to IssueDto. Handle first
 * takes the keys it handles itself out of With, so only the rest travel to the repository as part
 * of the data query. After the load, each requested enrichment runs in turn over the returned
 * issues, mostly with one repository call per issue, and several of them add attribute values
 * built from the relation rows.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.IssueRelation;
using System.Linq.Dynamic.Core;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.BusinessLogic.HelpDesk.Issues.QueryHandlers
{
    /// <summary>
    /// Builds on GetQueryHandler with the issue repository as its read source; Handle is overridden
    /// so the single-issue read also carries access checks, enrichment and translation.
    /// </summary>
    public class GetIssueQueryHandler : GetQueryHandler<Web.DTO.HelpDesk.Issue.Queries.GetIssueQuery, Domain.Entities.HelpDdesk.Issue>
    {
        /// <summary>
        /// Source of the caller's user id and agent status, used both in the repository read and in
        /// IsUserIssue.
        /// </summary>
        private readonly ICallingUserService callingUserService;
        /// <summary>
        /// Supplies the issue data access levels that are handed to the repository read.
        /// </summary>
        private readonly UserConditionalGroupService conditionalService;

        /// <summary>
        /// The context and mapper go to the base handler, and this class reaches them as _context
        /// and mapper.
        /// </summary>
        public GetIssueQueryHandler(DAOContext context,IMapper mapper,ICallingUserService callingUserService, UserConditionalGroupService conditionalService) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.conditionalService = conditionalService;
        }

        /// <summary>
        /// Points the base handler's reads at the issue repository; Handle also calls the same
        /// repository directly.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.HelpDdesk.Issue> GetReadDAORepository()
        {
            return _context.IssueRepository;
        }

        /// <summary>
        /// The order of steps matters. The With keys are read before the repository call, the load
        /// and access check come next, and the enrichments run on the loaded entities. Mapping to
        /// IssueDto comes last, so every enrichment shows up in the DTO.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetIssueQuery request, CancellationToken cancellationToken)
        {
            // Each Remove both tests for a key and takes it out of request.With, so the repository
            // read below does not see it. A flag is true only when its key was present, and a null
            // With leaves every flag false.
            bool withDocument = request.With?.Remove("Documents") == true;
            bool withCostCenter = request.With?.Remove("CostCenters") == true;
            bool withOrganizations = request.With?.Remove("Organizations") == true;
            bool withServiceCompanies = request.With?.Remove("ServiceCompanies") == true;
            bool withDictionaryValue = request.With?.Remove("AttributeDictionaryReferenceValue") == true;
            bool withFileAttachments = request.With?.Remove("FileAttachments") == true;
            bool withLastComment = request.With?.Remove("LastComment") == true;

            bool withConfigurationItems = request.With?.Remove("ConfigurationItems") == true;

            bool withAssets = request.With?.Remove("Assets") == true;
            bool withPersons = request.With?.Remove("Persons") == true;
            // AssigneePersons is read with Contains, not Remove, so the key stays in request.With
            // when the request is passed on as the data query; ObserverGroups below is handled the
            // same way.
            bool AssigneePersons = request.With?.Contains("AssigneePersons") == true;
            bool withObserverPersons = request.With?.Remove("ObserverPersons") == true;
            bool withObserverGroups = request.With?.Contains("ObserverGroups") == true;
            bool withProducts = request.With?.Remove("Products") == true;
            bool withProjects = request.With?.Remove("Projects") == true;
            bool withLinkedIssues = request.With?.Remove("Issues") == true;
            bool withChildIssues = request.With?.Remove("ChildIssues") == true;
            bool withParentIssues = request.With?.Remove("ParentIssues") == true;
            bool withReporterOrganizationContact = request.With?.Remove("ReporterOrganizationContacts") == true;

            bool withOrganizationalStructures = request.With?.Remove("OrganizationalStructures") == true;
            bool withLocationStructures = request.With?.Remove("LocationStructures") == true;

            bool withKnowledgeBasePosts = request.With?.Remove("KnowledgeBasePosts") == true;
            bool includeSLADefinition = request.With?.Remove("IssueSLA.SLADefinition") == true;
            // When the related-issue attribute definitions are requested, the deeper Label.Entries
            // path is added next to that key, so it also travels in the data query.
            if (request.With?.Contains("IssueRelationIssue.AttributeValues.Definition") == true)
                request.With?.Add("IssueRelationIssue.AttributeValues.Definition.Label.Entries");
            // IssueSLA.SLADefinition was removed above, so here it is in effect replaced by its
            // Name.Entries path; the final mapping reads SLADefinition.Name for NameTranslated.
            if(includeSLADefinition)
                request.With?.Add("IssueSLA.SLADefinition.Name.Entries");
            // All attribute definitions, loaded with an empty data query. The configuration item,
            // asset, person and structure sections pick from them the definitions that relation
            // rows point to.
            var issueAttributes = (await this._context.AttributeDefinitionDAORepository.GetAllAsync(default, default, new Pelbefen.Utilities.DataQueries.DataQuery())).Data;

            // The access levels and the agent flag (true for callers who are not agents) go into
            // the same read, so a ticket the caller may not see yields no data rather than an
            // exception.
            var accessLevelResults = await conditionalService.GetIssueDataAccessLevels();
            var dataAccessLevels = accessLevelResults;

            var response = await _context.IssueRepository.GetAsync(request.Id,
                callingUserService.UserId, !callingUserService.UserIsAgent(), dataAccessLevels, (DataQuery)request);
            // Only the first issue decides between success and failure; the enrichment loops below
            // still walk the whole Data list.
            var responseData = response.Data?.FirstOrDefault();

            if (responseData == null)
            {
                // An empty result is split in two. A removed ticket gives NotFound, and anything
                // else is reported as Forbidden for lack of a data access level.
                bool isRemoved = await _context.IssueRepository.IsRemoved(request.Id);
                return isRemoved ? new CommandResult(ResultStatus.NotFound, "Ticket has been removed") : new CommandResult(ResultStatus.Forbidden, "User does not have required data access level.");
            }
            var issues = response.Data;

            // MapDictionaryAttribute runs on every issue and on each of its relation rows before
            // any enrichment, whether or not dictionary values were requested.
            foreach (var issue in issues)
            {
                issue.MapDictionaryAttribute();
                if (issue.IssueRelationIssue != null)
                {
                    foreach (var ir in issue.IssueRelationIssue)
                    {
                        ir.MapDictionaryAttribute();
                    }
                }
            }
            // Each enrichment below is keyed by one With flag and makes at least one awaited
            // repository call per issue, one after another. Documents use a fresh DataQuery, not
            // the request's own.
            if (withDocument)
            {
                foreach (var issue in issues)
                {
                    var docResponse =
                        await _context.DocumentRepository.GetAllAssociatedWithIssueAsync(issue.Id,
                            new DataQuery());
                    issue.Documents = docResponse.Data;
                }
            }
            // Cost centers follow the document pattern: one associated-with-issue read per issue
            // with a fresh DataQuery.
            if (withCostCenter)
            {
                foreach (var issue in issues)
                {
                    var costCenterResponse =
                        await _context.CostCenterRepository.GetAllAssociatedWithIssueAsync(issue.Id,
                            new DataQuery());
                    issue.CostCenters = costCenterResponse.Data;
                }
            }
            // Linked, child and parent issues, products and projects come from the relation
            // repository's no-tracking reads and replace whatever those collections held after the
            // main load.
            if (withLinkedIssues)
            {
                foreach (var issue in issues)
                {
                    issue.Issues = await _context.IssueRelationRepository.GetAllIssuesOfIssueAsNoTracking(issue.Id);
                }
            }
            if (withChildIssues)
            {
                foreach (var issue in issues)
                {
                    issue.ChildIssues = await _context.IssueRelationRepository.GetAllChildIssuesOfIssueAsNoTracking(issue.Id);
                }
            }

            if (withParentIssues)
            {
                foreach (var issue in issues)
                {
                    issue.ParentIssues = await _context.IssueRelationRepository.GetAllParentIssuesOfIssueAsNoTracking(issue.Id);
                }
            }
            if (withProducts)
            {
                foreach (var issue in issues)
                {
                    issue.Products = await _context.IssueRelationRepository.GetAllProductsOfIssueAsNoTracking(issue.Id);
                }
            }
            if (withProjects)
            {
                foreach (var issue in issues)
                {
                    issue.Projects = await _context.IssueRelationRepository.GetAllProjectsOfIssueAsNoTracking(issue.Id);
                }
            }

            // Organizations and service companies share one repository call and differ only in the
            // relation context code, so each issue gets two separate lists.
            if (withOrganizations)
            {
                foreach (var issue in issues)
                {
                    var res = await _context.OrganizationsRepository.GetAllAssociatedWithIssue(issue.Id,
                        OrganizationRelationContextCode.Organization);
                    issue.Organizations = res.Data;
                }
            }
            if (withServiceCompanies)
            {
                foreach (var issue in issues)
                {
                    var res = await _context.OrganizationsRepository.GetAllAssociatedWithIssue(issue.Id,
                        OrganizationRelationContextCode.ServiceCompany);
                    issue.ServiceCompanies = res.Data;
                }
            }

            // The dictionary pass turns stored value ids and string lists into display text in
            // StringValue, for the issue's own attribute values and for those of its relation
            // rows.
            if (withDictionaryValue)
            {
                // Dictionary definitions are loaded once with their Values included and then
                // reused for every issue and related row.
                DataQuery dataQuery = new DataQuery();
                dataQuery.AddWith("Values");
                var dictionaries = (await _context.DictionaryDefinitionRepository.GetAllAsync(dataQuery)).Data;

                foreach (var issue in issues)
                {
                    // Single-value dictionary attributes take the text of their chosen value; a
                    // definition or value id with no match leaves it null.
                    foreach (var attribute in issue.AttributeValues.Where(x =>
                                 x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId.HasValue))
                    {
                        attribute.StringValue = dictionaries
                            .FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?
                            .Values.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?
                            .Value;
                    }
                    // Single, multi-select and checkbox dictionary attributes turn their value ids into
                    // texts through an inner join. Ids with no matching value are dropped and the
                    // order follows DictionaryValueIds. Example: ids [A, B] with A = "Red" and B =
                    // "Blue" give "Red,Blue". Null ids give an empty string.
                    foreach (var attribute in issue.AttributeValues.Where(x =>
                                 x.Attribute.DataType == AttributeDataType.DictionaryValue &&
                                 (x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                                  x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                    {
                        // For a SingleSelect attribute, this pass overwrites the text set by the
                        // single-value pass above. A definition that is not found gives an empty
                        // string here, not null.
                        var values = dictionaries.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?
                            .Values;
                        attribute.StringValue = values == null ? string.Empty : string.Join(",",
                            (attribute.DictionaryValueIds ?? new List<Guid>()).Join(values, id => id,
                                val => val.Id, (id, val) => val.Value));
                    }
                    // String single and multi selects are joined with a bare comma. ["x", "y"] gives "x,y",
                    // and a null list gives an empty string.
                    foreach (var attribute in issue.AttributeValues.Where(x =>
                                 x.Attribute.DataType == AttributeDataType.String &&
                                 (x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                                  x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                    {
                        attribute.StringValue =
                            string.Join(",", attribute.StringValueList ?? new List<string>());
                    }
                    // Related issue rows repeat the same steps, but their join and string passes
                    // cover only MultiSelect and CheckBoxGroup. A SingleSelect row therefore keeps
                    // what the single-value pass set, or its existing StringValue when that pass
                    // did not apply.
                    if (issue.IssueRelationIssue != null)
                    {
                        foreach (var relatedIssue in issue.IssueRelationIssue)
                        {
                            foreach (var attribute in relatedIssue.AttributeValues.Where(x =>
                                         x.Attribute.DataType == AttributeDataType.DictionaryValue &&
                                         x.DictionaryValueId.HasValue))
                            {
                                attribute.StringValue = dictionaries.FirstOrDefault(x =>
                                        x.Id ==
                                        attribute.Attribute.DictionaryDefinitionId)?
                                    .Values.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?
                                    .Value;
                            }
                            foreach (var attribute in relatedIssue.AttributeValues.Where(x =>
                                         x.Attribute.DataType == AttributeDataType.DictionaryValue &&
                                         (x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                                          x.Attribute.ControlType == AttributeControlType.CheckBoxGroup)))
                            {
                                var values = dictionaries.FirstOrDefault(x =>
                                        x.Id ==
                                        attribute.Attribute.DictionaryDefinitionId)?
                                    .Values;
                                attribute.StringValue = values == null ? string.Empty : string.Join(",",
                                    (attribute.DictionaryValueIds ?? new List<Guid>()).Join(values, id => id,
                                        val => val.Id, (id, val) => val.Value));
                            }
                            foreach (var attribute in relatedIssue.AttributeValues.Where(x =>
                                         x.Attribute.DataType == AttributeDataType.String &&
                                         (x.Attribute.ControlType == AttributeControlType.MultiSelect ||
                                          x.Attribute.ControlType == AttributeControlType.CheckBoxGroup)))
                            {
                                attribute.StringValue =
                                    string.Join(",", attribute.StringValueList ?? new List<string>());
                            }
                        }
                    }
                }
            }
            // Configuration items are found through the relation rows that carry a
            // ConfigurationItemId, and all of those ids go to one GetAsync call per issue.
            if (withConfigurationItems)
            {
                foreach (var issue in issues)
                {
                    var ids = issue.IssueRelationIssue.Where(x => x.ConfigurationItemId.HasValue).ToList().Select(x => x.ConfigurationItemId!.Value).ToList();
                    var existing = await _context.ConfigurationItemRepository.GetAsync(ids);
                    issue.ConfigurationItems = existing.Data;
                    // For each attribute definition that such a row refers to, a new attribute
                    // value with a fresh Guid is added to the issue's AttributeValues; it is built
                    // in memory, not read from storage.
                    issueAttributes.Where(a =>
                            issue.IssueRelationIssue.Any(x => x.ConfigurationItemId.HasValue && x.AttributeId == a.Id))
                        .ToList().ForEach(a =>
                        {
                            var att = new IssueAttributeValue();
                            att.Id = Guid.NewGuid();
                            att.DataType = a.DataType;
                            att.AttributeId = a.Id;
                            att.Attribute = a;
                            // DictionaryValueIds holds configuration item ids here. StringValue
                            // lists the matching names joined with comma and space, in the order
                            // of ConfigurationItems. Example: rows for attribute A with items
                            // named Srv1 and Srv2 give "Srv1, Srv2"; an id with no loaded item
                            // adds no name.
                            att.DictionaryValueIds = issue.IssueRelationIssue.Where(x => x.ConfigurationItemId.HasValue && x.AttributeId == a.Id).Select(x => x.ConfigurationItemId!.Value).ToList();
                            att.StringValue = string.Join(", ", issue.ConfigurationItems.Where(x=> att.DictionaryValueIds.Contains(x.Id)).Select(x => x.Name));
                            issue.AttributeValues.Add(att);
                        });
                }
            }

            if (withAssets)
            {
                foreach (var issue in issues)
                {
                    // IsToEdit picks between two repository reads of the issue's assets; either
                    // result replaces Assets.
                    if (request.IsToEdit)
                    {
                        var existing = await _context.AssetRepository.GetAllAssociatedWithIssueToEdit(issue.Id);
                        issue.Assets = existing.Data;
                    }
                    else
                    {
                        var existing = await _context.AssetRepository.GetAllAssociatedWithIssue(issue.Id);
                        issue.Assets = existing.Data;
                    }

                    // Asset attributes follow the configuration item pattern: ids come from rows
                    // with an AssetId, and names come from the loaded Assets, joined with comma
                    // and space.
                    issueAttributes.Where(a =>
                            issue.IssueRelationIssue.Any(x => x.AssetId.HasValue && x.AttributeId == a.Id))
                        .ToList().ForEach(a =>
                        {
                            var att = new IssueAttributeValue();
                            att.Id = Guid.NewGuid();
                            att.DataType = a.DataType;
                            att.Attribute = a;
                            att.AttributeId = a.Id;
                            att.DictionaryValueIds =
                                issue.IssueRelationIssue
                                    .Where(x => x.AssetId.HasValue && x.AttributeId == a.Id).Select(x => x.AssetId.Value).ToList();
                            att.StringValue = string.Join(", ", issue.Assets.Where(x => att.DictionaryValueIds.Contains(x.Id)).Select(x => x.Name));
                            issue.AttributeValues.Add(att);
                        });
                }
            }

            if (withFileAttachments)
            {
                foreach (var issue in issues)
                {
                    // File attachments come from the file resource repository, one call per issue,
                    // and replace FileAttachments.
                    var fileAttachmentsResponse = _context.FileResourceRepository
                        .GetAllAssociatedWithIssue(issue.Id);
                    issue.FileAttachments = fileAttachmentsResponse.Data;
                }
            }

            if (withPersons)
            {
                foreach (var issue in issues)
                {
                    // Only person rows without a relation context are loaded here. Rows that carry
                    // a context, such as the assignee and observer rows read below, add no person
                    // to Persons.
                    var commentsResponse = await _context.PersonDAORepository.GetAsNoTrackingAsync(
                        issue.IssueRelationIssue.Where(x => x.PersonId.HasValue && !x.IssueRelationContextId.HasValue).Select(x => x.PersonId.Value)
                            .ToList(), new DataQuery());
                    issue.Persons = commentsResponse.Data;

                    issueAttributes.Where(a =>
                        issue.IssueRelationIssue.Any(x => x.PersonId.HasValue && x.AttributeId == a.Id))
                        .ToList().ForEach(a =>
                        {
                            var att = new IssueAttributeValue();
                            att.Id = Guid.NewGuid();
                            att.DataType = a.DataType;
                            att.Attribute = a;
                            att.AttributeId = a.Id;
                            // DictionaryValueIds takes person ids from every row of that
                            // attribute, with or without a context, while StringValue joins
                            // FullName only for the persons loaded above.
                            att.DictionaryValueIds =
    issue.IssueRelationIssue
        .Where(x => x.PersonId.HasValue && x.AttributeId == a.Id).Select(x => x.PersonId.Value).ToList();
                            att.StringValue = string.Join(", ", issue.Persons.Where(x => att.DictionaryValueIds.Contains(x.Id)).Select(x => x.FullName));
                            issue.AttributeValues.Add(att);
                        });
                    // Persons is narrowed only after the attribute values are built from the wider
                    // list. It keeps just those linked through the system IssuePersons attribute
                    // that is not user defined. Narrowing first would drop names of persons tied
                    // to other attributes from those texts.
                    issue.Persons = issue.Persons.Where(p => issue.IssueRelationIssue.Any(x => x.PersonId == p.Id && x.AttributeId == issueAttributes.FirstOrDefault(a => a.SystemAttributeCode == SystemAttributeCode.IssuePersons && !a.UserDefined)?.Id)).ToList();

                }
            }
            if (AssigneePersons)
            {
                foreach (var issue in issues)
                {
                    // Assignees, observers and observer groups need no extra read. They are picked
                    // from the relation rows already loaded, by the relation context's system
                    // code, and rows whose Person or UserGroup is not loaded are skipped.
                    issue.AssigneePersons = issue.IssueRelationIssue
                           .Where(x => x.PersonId.HasValue && x.Person != null && x.IssueRelationContext?.SystemCode == IssuePersonRelationContextCode.Assignee).Select(x => x.Person).ToList();

                }
            }
            if (withObserverPersons)
            {
                foreach (var issue in issues)
                {
                    issue.ObserverPersons = issue.IssueRelationIssue
                        .Where(x => x.PersonId.HasValue && x.Person != null && x.IssueRelationContext?.SystemCode == IssuePersonRelationContextCode.Observer).Select(x => x.Person).ToList();
                }
            }
            if (withObserverGroups)
            {
                foreach (var issue in issues)
                {
                    issue.ObserverGroups = issue.IssueRelationIssue
                        .Where(x => x.UserGroupId.HasValue && x.UserGroup != null && x.IssueRelationContext?.SystemCode == IssueUserGroupRelationContextCode.ObserverGroup)
                        .Select(x => x.UserGroup)
                        .ToList();
                }
            }

            if (withReporterOrganizationContact)
            {
                foreach (var issue in issues)
                {
                    // Reporter organization contacts come from the contact relations with that
                    // context code, and only each relation's Contact is kept.
                    issue.ReporterOrganizationContacts = (await _context.IssueRelationRepository.GetIssueContactRelationsByRelationContextCode(issue.Id, IssueContactRelationContextCode.ReporterOrganizationContact)).Data.ConvertAll(x => x.Contact);
                }
            }
            if (withLocationStructures)
            {
                foreach (var issue in issues)
                {
                    // Location structures repeat the configuration item pattern. Ids come from the
                    // relation rows, then one no-tracking read, then one built attribute value per
                    // referenced definition, with names joined by comma and space.
                    var locationIDs = issue.IssueRelationIssue.Where(x => x.LocationStructureId.HasValue)
                           .Select(x => x.LocationStructureId.Value).ToList();
                    var locationStructureResponse =
                        await _context.LocationStructureRepository.GetAsNoTrackingAsync(locationIDs,
                            new DataQuery());
                    issue.LocationStructures = locationStructureResponse.Data;

                    issueAttributes.Where(a =>
                            issue.IssueRelationIssue.Any(x => x.LocationStructureId.HasValue && x.AttributeId == a.Id))
                        .ToList().ForEach(a =>
                        {
                            var att = new IssueAttributeValue();
                            att.Id = Guid.NewGuid();
                            att.DataType = a.DataType;
                            att.Attribute = a;
                            att.AttributeId = a.Id;
                            att.DictionaryValueIds =
    issue.IssueRelationIssue
        .Where(x => x.LocationStructureId.HasValue && x.AttributeId == a.Id).Select(x => x.LocationStructureId.Value).ToList();
                            att.StringValue = string.Join(", ", issue.LocationStructures.Where(x => att.DictionaryValueIds.Contains(x.Id)).Select(x => x.Name));
                            issue.AttributeValues.Add(att);
                        });
                }
            }
            if (withOrganizationalStructures)
            {
                foreach (var issue in issues)
                {
                    // Here locationIDs holds organizational structure ids, and the section fills
                    // OrganizationalStructures in the same way as the location section above.
                    var locationIDs = issue.IssueRelationIssue.Where(x => x.OrganizationalStructureId.HasValue)
                         .Select(x => x.OrganizationalStructureId.Value).ToList();
                    var locationStructureResponse =
                        await _context.OrganizationalStructuresRepository.GetAsNoTrackingAsync(locationIDs,
                            new DataQuery());
                    issue.OrganizationalStructures = locationStructureResponse.Data;

                    issueAttributes.Where(a =>
                            issue.IssueRelationIssue.Any(x => x.OrganizationalStructureId.HasValue && x.AttributeId == a.Id))
                        .ToList().ForEach(a =>
                        {
                            var att = new IssueAttributeValue();
                            att.Id = Guid.NewGuid();
                            att.DataType = a.DataType;
                            att.Attribute = a;
                            att.AttributeId = a.Id;
                            att.DictionaryValueIds =
    issue.IssueRelationIssue
        .Where(x => x.OrganizationalStructureId.HasValue && x.AttributeId == a.Id).Select(x => x.OrganizationalStructureId.Value).ToList();
                            att.StringValue = string.Join(", ", issue.OrganizationalStructures.Where(x => att.DictionaryValueIds.Contains(x.Id)).Select(x => x.Name));
                            issue.AttributeValues.Add(att);
                        });
                }
            }

            if (withKnowledgeBasePosts)
            {
                foreach (var issue in issues)
                {
                    // Only the knowledge base post ids are kept, taken from each relation's
                    // KnowledgeBasePostId.
                    issue.KnowledgeBasePosts = (await _context.IssueRelationRepository.GetIssueKnowledgeBasePostRelations(issue.Id))
                        .Data.Select(x => x.KnowledgeBasePostId.Value).ToList();
                }
            }
            // Convert maps every issue in the response to IssueDto. Translated texts are read from
            // the entity x in the context's user language, and only the DTO parts that the mapper
            // produced are touched.
            return new CommandResult(response.Convert<IssueDto>(x =>
            {
                var issueDto = mapper.Map<IssueDto>(x);
                if (issueDto.IssueCategory != null)
                {
                    issueDto.IssueCategory.NameTranslated = x.IssueCategory?.Name?.GetText(_context.UserLanguage);
                    issueDto.IssueCategory.DescriptionTranslated = x.IssueCategory?.Description?.GetText(_context.UserLanguage);
                    issueDto.IssueCategory.FullPathNameTranslated = x.IssueCategory?.FullPathName?.GetText(_context.UserLanguage);
                    // FullPathName is also overwritten with the translated text, so it ends up
                    // equal to FullPathNameTranslated.
                    issueDto.IssueCategory.FullPathName = x.IssueCategory?.FullPathName?.GetText(_context.UserLanguage);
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
                // SLA names and relation attribute labels are translated from the DTO itself, not
                // from the entity x.
                if (issueDto.IssueSLA != null)
                {
                    foreach (var issueSla in issueDto.IssueSLA)
                    {
                        if (issueSla.SLADefinition != null)
                        {
                            issueSla.SLADefinition.NameTranslated = issueSla.SLADefinition?.Name?.GetText(_context.UserLanguage);
                        }
                    }
                }
                if (issueDto.IssueRelationIssue != null)
                {
                    foreach (var row in issueDto.IssueRelationIssue)
                    {
                        if (row.AttributeValues != null)
                        {
                            foreach (var attr in row.AttributeValues)
                            {
                                if (attr.Attribute != null)
                                {
                                    attr.Attribute.LabelTranslated = attr.Attribute.Label.GetText(_context.UserLanguage);
                                }
                            }
                        }
                    }
                }
                // KnowledgeBasePostIds is copied only when the ids were loaded; otherwise the
                // mapped value stays as it is.
                if (x.KnowledgeBasePosts != null)
                {
                    issueDto.KnowledgeBasePostIds = x.KnowledgeBasePosts;
                }
                return issueDto;
            }));
            
        }

        /// <summary>
        /// Check if logged user is creator, reporter or assignee of ticket.
        /// </summary>
        private bool IsUserIssue(Domain.Entities.HelpDdesk.Issue issue)
        {
            // In Handle, AssigneePersons is set only when the AssigneePersons key was requested. A
            // null list makes that test false, so only the author and reporter checks can match.
            var areRelated = issue.AuthorId == callingUserService.UserId ||
                             issue.ReporterId == callingUserService.UserId ||
                             issue.AssigneePersons?.Any(x => x.Id == callingUserService.UserId) == true;
            return areRelated;
        }
    }
}
