using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Services;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Core.Document;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
    {

        public DataAccessResult<DocumentWidgetDto> LoadDocumentWidget(DataQuery dataQuery)
        {
            // Pulls the document by the id in the query's primary key, which must be a DocumentPK
            // or the cast throws.
            var entity = GetEntityById(((DocumentPK)dataQuery.PrimaryKey).Id);
            var result = new DataAccessResult<DocumentWidgetDto>();

            // A failed or empty lookup returns a result with no payload and no message, so callers
            // must check Result for null.
            if (!entity.FirstOrDefault().Success || entity.FirstOrDefault().Result == null)
            {
                return result;
            }
            // The dictionary maps an attribute id to its selectable options. Attributes without
            // options are not in it.
            var attributesDict = GetAttibutesForEntity(entity.FirstOrDefault().Result);
            // A document without attribute values also returns an empty result with no
            // read-success message.
            if (!entity.FirstOrDefault().Result.AttributeValues.Any())
                return result;

            // For attributes that have options, the label is the option whose Value equals the
            // stored value, or null if no option matches. For attributes without options, the raw
            // value is used as the label.
            result.Result = new DocumentWidgetDto
            {
                Attributes = entity.FirstOrDefault().Result.AttributeValues.Select(x => new AttributeWidgetDto(x.Attribute, new DocumentWidgetAttributeValueDto
                {
                    Value = x.Value,
                    Label = attributesDict.ContainsKey(x.AttributeId)
                        ? attributesDict[x.AttributeId]
                           .Where(y => y.Value == x.Value)
                           .Select(z => z.Label)
                           .FirstOrDefault()
                        : x.Value
                })).ToList()
            };

            result.AddInformationMessage(MessageConstants.ReadSuccess);
            return result;
        }

        /// <summary>
        /// Builds one grid page. Optional collection columns are only loaded when the view
        /// definition contains them, and every row gets its aggregated attribute values in a
        /// name-to-value dictionary.
        /// </summary>
        public DataAccessResult<DocumentGridDto?> LoadDocumentGridView(DataQuery dataQuery, Guid? documetTypeId)
        {
            var result = new DataAccessResult<DocumentGridDto?>();
            result.Result = new DocumentGridDto();

            using (var session = _sessionManager.BeginSession())
            {
                // An explicit ViewDefinitionId on the query takes precedence over the one stored
                // in the grid preferences.
                var gridConfig = base.GetStoredViewSettings(dataQuery.GridPreferences);
                var viewDefinitionId = dataQuery.ViewDefinitionId ?? gridConfig.ViewDefinitionId;
                // The sort suffix is stripped from column names, so a sortable variant of a column
                // also counts as that column being visible.
                var gridViewColumns = _context.GridViewColumn
                    .Where(gvc => gvc.ViewDefinitionId == viewDefinitionId)
                    .Select(gws => gws.Name.Replace(DynamicViewConstants.SortSuffix, string.Empty))
                    .ToArray();

                bool costCenterColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnCostCentersColumn));
                bool issueColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnIssue));
                bool personColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnPersonsColumn));
                bool slaColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnSLAColumn));
                bool assetColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnAssetColumn));
                bool fileAttachmentsColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnFileAttachmentsColumn));
                bool processingActivitiesColumnVisible = gridViewColumns
                    .Any(attr => attr.Equals(DynamicViewConstants.GridColumnProcessingActivitiesColumn));
                bool contractorOrganizationsColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnContractorOrganizationsColumn));
                bool contractorOrganizationContactColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnContractorOrganizationContactsColumn));
                bool contractingOrganizationsColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnContractingOrganizationsColumn));
                bool contractingOrganizationContactColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnContractingOrganizationContactsColumn));
                bool childDocumentsColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnChildDocumentsColumn));
                bool relatedDocumentsColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnRelatedDocumentsColumn));
                bool parentDocumentsColumnVisible = gridViewColumns.Any(attr => attr.Equals(DynamicViewConstants.GridColumnParentDocumentsColumn));

                // The grid is read-only only when a view definition is known and the session lacks
                // read-write rights on it. Without a view definition it is never read-only.
                result.Result.Readonly = viewDefinitionId != null && !DynamicViewAuthorization.HasReadWriteForDynamicView(viewDefinitionId.Value, session);
                bool managedByMe = false;
                // Loads the user's responsible-person chain up to the job title, because the check
                // below reads the title text.
                var currentUser = _context.User
                    .Include(p => p.Person)
                    .ThenInclude(x => x.ResponsiblePersons)
                    .ThenInclude(x => x.ResponsiblePerson)
                    .ThenInclude(x => x.JobTitle)
                    .Where(u => u.Username == _sessionManager.CurrentSession.UserName)
                    .FirstOrDefault();
                // ManagedByMe stays false for an unknown user or a user with no person. It becomes
                // true as soon as any responsible person's job title contains the configured
                // search string.
                if (currentUser != null && currentUser.Person != null)
                {
                    if (currentUser.Person.ResponsiblePersons
                        .Any(x => x.ResponsiblePerson.JobTitle != null &&
                                  x.ResponsiblePerson.JobTitle.Title.Contains(DynamicViewConstants.ResponsiblePersonJobTitleSearchString)))
                    {
                        managedByMe = true;
                    }
                }
                result.Result.ManagedByMe = managedByMe;

                // Collects attribute values whose attribute name equals the session's
                // localDataHandlingType setting. The attribute definition must belong to the
                // value's document type, and neither the definition nor the value may be removed.
                var queryAggregated = _context.DocumentAttribute
                        .Where(at => at.Attribute.Name == _sessionManager.CurrentSession.Settings.localDataHandlingType)
                        .SelectMany(vs => _context.DocumentAttributeValue
                        .Where(vss => vss.AttributeId == vs.AttributeId && vs.DocumentTypeId == vss.Document.DocumentTypeId && !vs.RemovedDate.HasValue
                                      && !vss.RemovedDate.HasValue));


                // The base query is filtered to the requested document type when one is given, and
                // is ordered by modification date before ApplyWith adds the query's filters.
                var query = base
                        .ApplyWith(documetTypeId == null
                            ? _context.Document.OrderBy(x => x.ModifiedDate)
                            : _context.Document
                                .Where(x => x.DocumentTypeId == documetTypeId).OrderBy(x => x.ModifiedDate), dataQuery);

                query = query
                   .Include(x => x.DocumentType)
                   .Include(x => x.DocumentOrganizationRelations)
                   .Include(x => x.DocumentPersonRelations)
                   .Include(x => x.ParentDocuments!).ThenInclude(p => p.ChildDocument)
                   .Include(x => x.ChildDocuments!).ThenInclude(c => c.ParentDocument);


                // For a single-row request from the start (Skip 0, Take 1), attribute values are
                // narrowed to the document type of the first matching document. Otherwise they are
                // narrowed only when an explicit type is given. If no document matches,
                // firstDocumentTypeId takes its default value and the filter compares against
                // that.
                if (dataQuery.Skip == 0 && dataQuery.Take == 1)
                {
                    var firstDocumentTypeId = query.Select(x => x.DocumentTypeId).FirstOrDefault();
                    queryAggregated = queryAggregated.Where(x => x.Document.DocumentTypeId == firstDocumentTypeId);
                }
                else
                {
                    if (documetTypeId != null)
                        queryAggregated = queryAggregated.Where(x => x.Document.DocumentTypeId == documetTypeId);
                }

                // ToList runs the database query first. Grouping and joining then happen in
                // memory, so any attribute with several values per document collapses into one
                // comma-separated string. For example, values "A" and "B" become "A,B".
                var attributeValuesAggregated = queryAggregated
                    .Select(x => new
                    {
                        x.DocumentId,
                        AttributeName = x.Attribute.Name,
                        x.Value
                    })
                    .ToList()
                    .GroupBy(x => new { x.DocumentId, x.AttributeName })
                    .Select(x => new
                    {
                        ParentId = x.Key.DocumentId,
                        x.Key.AttributeName,
                        Value = string.Join(",", x.Select(y => y.Value))
                    });


                GridExcel excel = new GridExcel
                {
                    Columns = new List<GridExcelColumn>(),
                };

                // Without a view definition, the grid columns are left as the DTO default and the
                // Excel column list stays empty.
                if (viewDefinitionId != null)
                {
                    result.Result.Columns = GetGridColumns(viewDefinitionId.Value);
                    excel.Columns = GetGridColumnsForExcel(viewDefinitionId.Value);
                }

                // The record count is taken from the filtered query before projection. It is a
                // separate database round trip from the row load below.
                result.Result.RecordCount = query.Count();

                // Each optional column is only filled when its flag is set, and otherwise stays
                // null. The helper calls inside this projection run against the document's
                // included navigations.
                var entities = query
                    .OrderBy(x => x.ModifiedDate)
                    .Select(p => new DocumentGridInlineDto
                    {
                        Id = p.Id,
                        Number = p.Number,
                        Subnumber = p.Subnumber,
                        RegisteredAt = p.RegisteredAt,
                        Title = p.Title,
                        Comment = p.Comment,
                        ViewDefinitionId = viewDefinitionId,
                        Status = p.Status,
                        DocumentType = new DocumentTypeDto
                        {
                            Id = p.DocumentType.Id,
                            Category = p.DocumentType.Category,
                            Name = p.DocumentType.Name,
                            Abbreviation = p.DocumentType.Abbreviation,
                            ToPersonDataAccess = p.DocumentType.ToPersonDataAccess
                        },
                        ExternalNumber = p.ExternalNumber,
                        ManagedBy = p.ManagedBy,

                        Person = personColumnVisible ? (GetPersonRelationDocumentGridInLineDtos(p)) : null,
                        CostCenter = costCenterColumnVisible ? (GetOrganizationRelationDocumentGridInLineDtos(p)) : null,
                        Issue = issueColumnVisible ? p.DocumentIssueApproach.Select(x => x.Text).FirstOrDefault() : null,
                        SLA = slaColumnVisible ? GetSLADocumentInlineColumn(p) : null,
                        Modified = p.ModifiedDate,

                        ProcessingActivities = processingActivitiesColumnVisible
                            ? _context.DocumentRelationDocumentCatalog
                                .Where(x => x.DocumentId == p.Id && x.DocumentCatalog.Category == DocumentTypeCategory.DiagramDatacategory.ToString())
                                .Select(x => new RelatedDocumentGridInLineDto
                                {
                                    Id = x.Id,

                                    Label = x.DocumentCatalog.Title,
                                    Number = x.DocumentCatalog.Id.ToString()
                                }).ToList()
                            : null,

                        Asset = assetColumnVisible
                            ? _context.AssetRelation
                                .Where(x => x.DocumentId == p.Id)
                                .Select(x => new AssetProtocolDto
                                {
                                    Id = x.Asset.Id,
                                    Number = x.Asset.Number,
                                    Title = x.Asset.Title,
                                    AssetType = new AssetType
                                    {
                                        Id = x.Asset.AssetType.Id,
                                        Type = x.Asset.AssetType.Type
                                    }
                                })
                                .ToList()
                            : null,

                        FileAttachments = fileAttachmentsColumnVisible
                            ? _context.FileAttachment.Where(x => x.DocumentId == p.Id).Select(x =>
                                new FileAttachmentDto
                                {
                                    Id = x.Id,
                                    Description = x.Description,
                                    Size = x.Size,
                                    Title = x.Title,
                                    Downloadable = x.Downloadable,
                                    Key = x.Key,
                                    Extension = x.Extension,
                                    MimeType = x.MimeType,

                                }).ToList()
                            : null,
                        ContractorOrganizations = contractorOrganizationsColumnVisible ?
                                _context.OrganizationRelationDocument
                                    .Where(orgRelations => orgRelations.DocumentId == p.Id &&
                                                           orgRelations.RoleInDocument == RoleInDocument.Contractor &&
                                                           orgRelations.Organization.Name != null)
                                    .Select(org => new RelatedDocumentGridInLineDto
                                    {
                                        Id = org.Id,
                                        Label = org.Organization.Name,
                                        Number = org.Organization.Number
                                    })
                                    .ToList() : null,
                        ContractorOrganizationsContacts = contractorOrganizationContactColumnVisible ?
                                _context.DocumentRelationPersonOrganizationInfo.Where(c =>
                                        c.DocumentId == p.Id && c.OrganizationRole ==
                                                           RoleInDocument.ContactContractor
                                                           && c.Organization!.Name != null)
                                .Select(x => new RelatedDocumentGridInLineDto
                                {
                                    Id = x.Id,
                                    Label = x.Organization!.Name,
                                    Number = x.Organization.Number
                                })
                            .ToList()
                        : null,
                        ContractingOrganizations = contractingOrganizationsColumnVisible ?
                                _context.OrganizationRelationDocument
                                    .Where(orgRelations => orgRelations.DocumentId == p.Id &&
                                                           orgRelations.RoleInDocument == RoleInDocument.Contractee &&
                                                           orgRelations.Organization.Name != null)
                                    .Select(org => new RelatedDocumentGridInLineDto
                                    {
                                        Id = org.Id,
                                        Label = org.Organization.Name,
                                        Number = org.Organization.Number
                                    })
                                    .ToList() : null,
                        ContractingOrganizationContacts = contractingOrganizationContactColumnVisible ?
                                _context.DocumentRelationPersonOrganizationInfo.Where(c =>
                                        c.DocumentId == p.Id && c.OrganizationRole ==
                                                           RoleInDocument.ContactContractee
                                                           && c.Organization!.Name != null)
                                    .Select(x => new RelatedDocumentGridInLineDto
                                    {
                                        Id = x.Id,
                                        Label = x.Organization!.Name,
                                        Number = x.Organization.Number
                                    })
                                .ToList()
                            : null,
                        ChildDocuments = childDocumentsColumnVisible || relatedDocumentsColumnVisible ? p.ChildDocuments!
                                .Select(x => new RelatedDocumentGridInLineDto
                                {
                                    Label = x.ParentDocument.Title,
                                    Number = x.ParentDocument.Number,
                                    RelationType = x.RelationType,
                                }).ToList() : null,

                        ParentDocuments = parentDocumentsColumnVisible || relatedDocumentsColumnVisible ? p.ParentDocuments!
                           .Select(x => new RelatedDocumentGridInLineDto
                           {
                               Label = x.ChildDocument.Title,
                               Number = x.ChildDocument.Number,
                               RelationType = x.RelationType,
                           }).ToList() : null,

                    })
                    .ToList();

                // RelatedDocuments is the concatenation of whatever child and parent lists the
                // projection produced. Child entries come first. A null or empty list adds
                // nothing.
                entities.ForEach(x =>
                {
                    x.RelatedDocuments = new List<RelatedDocumentGridInLineDto>();

                    if (x.ChildDocuments?.Any() == true)
                        x.RelatedDocuments.AddRange(x.ChildDocuments);

                    if (x.ParentDocuments?.Any() == true)
                        x.RelatedDocuments.AddRange(x.ParentDocuments);

                    x.ChildDocuments = childDocumentsColumnVisible ? x.ChildDocuments : null;
                    x.ParentDocuments = parentDocumentsColumnVisible ? x.ParentDocuments : null;
                });

                // Grouping by document and attribute name guarantees one entry per name, so
                // ToDictionary cannot meet a duplicate key. A document with no matching values
                // gets an empty dictionary.
                entities.ForEach(x =>
                {
                    x.Values = attributeValuesAggregated
                        .Where(y => y.ParentId == x.Id)
                        .ToDictionary(
                            k => k.AttributeName,
                            v => v.Value);
                });

                result.Result.Result = entities;
                result.Result.ExcelColumns = excel;
            }

            result.AddInformationMessage(MessageConstants.ReadSuccess);
            return result;
        }

        /// <summary>
        /// Builds protocol rows for the listed documents that are not removed. Each row carries its
        /// non-removed attribute values grouped per attribute name.
        /// </summary>
        public DataAccessResult<DocumentProtocolDto> LoadDocumentProtocol(List<Guid> documentIds, DataQuery dataQuery)
        {
            var entities = GetEntityRepository().Where(x => !x.RemovedDate.HasValue && documentIds.Contains(x.Id));
            entities = ApplyWith(entities, dataQuery);

            var attributeValues = _context.DocumentAttributeValue
                .Include(x => x.Attribute).Where(x => !x.RemovedDate.HasValue && documentIds.Contains(x.DocumentId))
                .AsExpandableEFCore();

            // Grouping runs in memory after ToList. The label is taken from the first value in
            // each group, since all values in a group share one attribute name. Multiple values
            // are joined with commas.
            var attributeValuesAggregated = attributeValues
                .Select(x => new
                {
                    x.DocumentId,
                    AttributeName = x.Attribute.Name,
                    x.Attribute.Label,
                    x.Value
                })
                .ToList()
                .GroupBy(x => new { x.DocumentId, x.AttributeName })
                .Select(z => new
                {
                    ParentId = z.Key.DocumentId,
                    z.Key.AttributeName,
                    Label = z.Select(x => x.Label).FirstOrDefault(),
                    Value = string.Join(",", z.Select(x => x.Value))
                });

            var result = new DataAccessResult<DocumentProtocolDto>();
            var entites = entities
                .Select(p => new DocumentProtocolDto
                {
                    Id = p.Id,
                    Number = p.Number,
                    Subnumber = p.Subnumber,
                    RegisteredAt = p.RegisteredAt,
                    Title = p.Title,
                    Comment = p.Comment,
                    SignedAt = p.SignedAt,
                    
                    CompletedAt = p.CompletedAt,
                    ShredAt = p.ShredAt,
                    SuggestedRemovalDate = p.SuggestedRemovalDate,
                    DisposalAt = p.DisposalAt,
                    FirstSeenAt = p.FirstSeenAt,
                    Status = p.Status,
                    Retention = p.Retention,
                    ExpectedProcessingDate = p.ExpectedProcessingDate,
                    
                    ModifiedAt = p.ModifiedDate,
                    Labels = p.Labels,
                    Keywords = p.Keywords,
                    ChildDocuments = p.ChildDocuments == null ? null : p.ChildDocuments
                        .Select(x => new DocumentDocumentRelationProtocolDto
                        {
                            Label = x.ParentDocument.Title,
                            Number = x.ParentDocument.Number,
                            RelationType = x.RelationType,

                        }).ToList(),

                    ParentDocuments = p.ParentDocuments == null ? null : p.ParentDocuments
                        .Select(x => new DocumentDocumentRelationProtocolDto
                        {
                            Label = x.ChildDocument.Title,
                            Number = x.ChildDocument.Number,
                            RelationType = x.RelationType,

                        }).ToList(),
                    IssuerId = p.Issuer == null ? null : p.Issuer.Id,
                    ProcessingPurpose = p.ProcessingPurpose == null ? null : new DocumentProtocolRelationDto
                    {
                        Id = p.ProcessingPurpose.Id,
                        Title = p.ProcessingPurpose.Title,
                        Number = p.ProcessingPurpose.Number
                    }
                }).ToList();

            result.Result = entites;
            // Documents without attribute values get an empty list, not null.
            result.Result.ForEach(x =>
            {
                x.AttributeValues = attributeValuesAggregated
                    .Where(y => y.ParentId == x.Id)
                    .Select(a => new AttributeProtocolDto
                    {
                        Name = a.AttributeName,
                        Label = a.Label,
                        Value = a.Value
                    })
                    .ToList();
            });

            return result;
        }

        /// <summary>
        /// Loads every document related to the asset, with the query's filters applied through
        /// ApplyWith, and capsules the result.
        /// </summary>
        public DataAccessResult<Document> LoadAllForAssetGrid(Guid assetId, DataQuery dataQuery)
        {

            var query = ApplyWith(_context.Document.Where(x => x.AssetRelations.Any(x => x.AssetId == assetId)), dataQuery);

            return LoadAllAndCapsule(query, dataQuery);
        }

        private AttributeAggregationRelationDto GetAttributeAggregationRelationGridInline(DocumentEF document, string? alias, DataQuery dataQuery)
        {
            // This method mutates the caller's DataQuery. Its sortings are cleared and a
            // DocumentId equality filter is appended, and both changes remain after the call.
            dataQuery.Sortings.Clear();
            var filter = new FilterQuery
            {
                Filters = new List<FilterCriteria>
                {
                    new()
                    {
                        Operator = FilterQueryOperator.Equal,
                        Value = document.Id
                    }
                }
            };
            filter.Filters[0].QueryFilters.Add("DocumentId");
            dataQuery.Filters.Add(filter);
            var test = dataQuery.AttributeValuesAggregated(_context, new List<Guid>() { document.Id }).ToList();

            return new AttributeAggregationRelationDto();




        }

        /// <summary>
        /// Only the first element is used. Null, empty, or a first element that does not parse as a
        /// Guid all yield null.
        /// </summary>
        private DocumentPK? GetPrimaryKeyOrDefault(object[] ids)
        {
            if (ids != null && ids.Count() > 0)
            {
                if (Guid.TryParse(ids[0].ToString(), out var id))
                    return new DocumentPK() { Id = id };
            }
            return null;
        }

        /// <summary>
        /// Returns the column definitions of the view in the order the database yields them. The
        /// Order value is passed through for the client to sort by.
        /// </summary>
        private List<GridColumn> GetGridColumns(Guid viewDefinitionId)
        {
            return _context.GridViewColumn
                .Where(gvc => gvc.ViewDefinitionId == viewDefinitionId)
                .Select(gws => new GridColumn
                {
                    Name = gws.Name,
                    Label = gws.Label,
                    Type = gws.Type,
                    PrimaryKeyName = gws.PrimaryKeyName,
                    OptionsName = gws.OptionsName,
                    Order = gws.Order,
                    AttributeId = gws.AttributeId,

                })
                .ToList();
        }


        /// <summary>
        /// Gives the Excel export one column per view column, carrying the label and the database
        /// column name.
        /// </summary>
        private List<GridExcelColumn> GetGridColumnsForExcel(Guid viewDefinitionId)
        {
            return _context.GridViewColumn
            .Where(gvc => gvc.ViewDefinitionId == viewDefinitionId)
                .Select(gws => new GridExcelColumn
                    {
                        Id= gws.Id,
                        Title = gws.Label,
                        DusColumnName = gws.DbColumnName,

                    })
                .ToList();
        }

        /// <summary>
        /// The person list is a lazy projection over the document's person relations. Each relation
        /// is expected to have a Person.
        /// </summary>
        private DocumentRelationPersonGridInLineDto GetPersonRelationDocumentGridInLineDtos(DocumentEF document)
        {
            return new DocumentRelationPersonGridInLineDto
            {
                Persons = document.DocumentPersonRelations!
                .Select(x => new PersonNameDto
                {
                    Firstname = x.Person!.FirstName,
                    Lastname = x.Person.LastName,
                    Title = x.Person.JobTitle.Title
                })!
            };
        }


        private OrganizationRelationDocumentInLineDto? GetOrganizationRelationDocumentGridInLineDtos(DocumentEF document)
        {
            // Picks the organization of the first contractor relation that is not removed and has
            // an organization id. Null means the cost-center cell stays empty.
            var x = document.DocumentOrganizationRelations
                 .Where(x => x.RoleInDocument == RoleInDocument.Contractor)?
                .FirstOrDefault(x => x.RemovedDate == null && x.OrganizationId != null)?
                .Organization;

            if (x == null)
            {
                return null;
            }

            // The type is always reported as RequestingOrganization, whatever the relation's role.
            return new OrganizationRelationDocumentInLineDto
            {
                Name = x?.Name,
                Number = x?.Number,
                Title = x?.Title,
                Type = OrganizationType.RequestingOrganization.ToString()
            };
        }

        private DocumentSLAsInLineColumn? GetSLADocumentInlineColumn(DocumentEF document)
        {
            // Each SLA figure is taken independently from the first SLA that has it set, so one
            // result can combine values from different SLA rows.
            var slaCovered = document.SLAs!.Where(x => x.DaysCovered != null).Select(x => x.DaysCovered).FirstOrDefault();
            var slaResponseReceived = document.SLAs!.Where(x => x.DaysResponse != null).Select(x => x.DaysResponse).FirstOrDefault();
            var slaAnswer = document.SLAs!.Where(x => x.DaysAnswered != null).Select(x => x.DaysAnswered).FirstOrDefault();
            var slaDisposed = document.SLAs!.Where(x => x.DaysDisposed != null).Select(x => x.DaysDisposed).FirstOrDefault();
            // When no SLA row has any figure, the column is null instead of an empty object.
            if (slaCovered == null && slaResponseReceived == null && slaAnswer == null && slaDisposed == null)
            {
                return null;
            }

            return new DocumentSLAsInLineColumn()
            {
                Answered = slaAnswer,
                Covered = slaCovered,
                Disposed = slaDisposed,
                ResponseReceived = slaResponseReceived
            };
        }
        }
    }
