/*
 * Fills display-only string columns on a page of IssueGridInlineDto rows with data from related
 * tables. Most methods collect the Ids of the given rows, run one query that they materialize with
 * ToList, then filter that list in memory for each row and join the values into one string with a
 * fixed separator. Rows with no related data get an empty string, because string.Join over an
 * empty sequence returns "". Each method writes its own set of DTO properties, and none reads what
 * another writes, so their call order does not matter. All of them return null, so callers see the
 * results only through the mutated list.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
{
    /// <summary>
    /// Builds the linked-document columns: the numbers, Ids and link kinds go into comma-separated
    /// strings, and the three document dates go into newline-separated strings. Ordinary documents
    /// come first and warehouse movement documents are appended after them.
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> populateDocstoentities(List<IssueGridInlineDto> entities)
    {
        // Used in both queries through Contains, which EF translates to an IN list, so each query
        // makes one round trip for the whole page.
        Guid[] issueIds = entities.Select(x => x.Id).ToArray();
        var documents =
            (
                from dl in DatabaseContext.DocumentList
                join d in DatabaseContext.IssueDocumentRelation on dl.EntityId equals d.DocumentId
                where issueIds.Contains((Guid)d.IssueId)
                select new
                {
                    IssueId = d.IssueId,
                    DocumentId = dl.EntityId,
                    DocuemntNumber = dl.FirstColumnValue,
                    DocumentDateOfWriting = dl.SecondColumnValue,
                    DocumentPostedDate = dl.ThirdColumnValue,
                    DocumentReceivedDate = dl.FourthColumnValue,
                }
            ).ToList();
        // Warehouse documents carry only a number and an Id, so they add nothing to the three date
        // columns.
        var warehouseDocuments =
            (
                from dl in DatabaseContext.DocumentList
                join d in DatabaseContext.WarehouseMaterialMovementDocumentRelation on dl.EntityId equals d.MovementDocId
                where issueIds.Contains((Guid)d.IssueId)
                select new
                {
                    IssueId = d.IssueId,
                    DocumentId = dl.EntityId,
                    DocuemntNumber = dl.FirstColumnValue,
                }
            ).ToList();
        // The Formatted, FormattedIds and FormattedKinds strings come from the same filtered
        // sequence, so position n in each refers to the same document. For example, two documents
        // give "A,B", "idA,idB" and "k,k", where k is the OtherLinkType value.
        entities.ForEach(x => x.DocumentsFormatted = string.Join(",", documents.Where(y => (y.IssueId == x.Id)).Select(y => y.DocuemntNumber)));
        entities.ForEach(x => x.DocumentsFormattedIds = string.Join(",", documents.Where(y => (y.IssueId == x.Id)).Select(y => y.DocumentId.ToString())));
        // Each document adds one copy of the constant OtherLinkType number, so the Kinds list is
        // only as long as the Ids list and carries no per-document data.
        entities.ForEach(x => x.DocumentsFormattedKinds = string.Join(",", documents.Where(y => (y.IssueId == x.Id)).Select(y => ((int)SmartFormDatabaseProvider.SmartFormColumnHandlers.SmartFormColumnLinkValue.OtherLinkType).ToString() ?? "")));
        // The dates use "\n" as the separator, not ",", so in the grid each date of a
        // multi-document issue sits on its own line.
        entities.ForEach(x => x.DocumentsDate = string.Join("\n", documents.Where(y => (y.IssueId == x.Id)).Select(y => y.DocumentDateOfWriting)));
        entities.ForEach(x => x.DocumentsPostedDate = string.Join("\n", documents.Where(y => (y.IssueId == x.Id)).Select(y => y.DocumentPostedDate)));
        entities.ForEach(x => x.DocumentsReceivedDate = string.Join("\n", documents.Where(y => (y.IssueId == x.Id)).Select(y => y.DocumentReceivedDate)));

        // Appends the warehouse entries in the same order to the number, Id and kind lists, so the
        // three lists stay aligned by position.
        entities.ForEach(x =>
        {
            var warehouseDoc = string.Join(",", warehouseDocuments.Where(y => (y.IssueId == x.Id)).Select(y => y.DocuemntNumber));
            // A comma is added only when both parts are non-empty. Existing "A,B" plus warehouse
            // "W" gives "A,B,W", "" plus "W" gives "W", and "A,B" plus "" stays "A,B".
            if (string.IsNullOrEmpty(x.DocumentsFormatted))
            {
                x.DocumentsFormatted += warehouseDoc;
            }
            else if (!string.IsNullOrEmpty(warehouseDoc))
            {
                x.DocumentsFormatted += "," + warehouseDoc;
            }

            var warehouseDocId = string.Join(",", warehouseDocuments.Where(y => (y.IssueId == x.Id)).Select(y => y.DocumentId.ToString()));
            if (string.IsNullOrEmpty(x.DocumentsFormattedIds))
            {
                x.DocumentsFormattedIds += warehouseDocId;
            }
            else if (!string.IsNullOrEmpty(warehouseDocId))
            {
                x.DocumentsFormattedIds += "," + warehouseDocId;
            }

            // Uses WarehouseLinkType instead of OtherLinkType, which lets a consumer of the
            // aligned lists tell warehouse Ids from ordinary document Ids.
            var warehouseDocKindsId = string.Join(",", warehouseDocuments.Where(y => (y.IssueId == x.Id)).Select(y => ((int)SmartFormDatabaseProvider.SmartFormColumnHandlers.SmartFormColumnLinkValue.WarehouseLinkType).ToString() ?? ""));
            if (string.IsNullOrEmpty(x.DocumentsFormattedKinds))
            {
                x.DocumentsFormattedKinds = warehouseDocKindsId;
            }
            else if (!string.IsNullOrEmpty(warehouseDocKindsId))
            {
                x.DocumentsFormattedKinds += "," + warehouseDocKindsId;
            }
        });

        // Null is the only return value; the work lives on the DTOs in entities.
        return null;
    }

    /// <summary>
    /// The query keeps IssueHierarchy rows whose ParentIssueId is a page row. It then joins Issue
    /// on ChildIssueId, so each row gets the numbers and Ids of the issues listed under it as
    /// children.
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> populateParentIssuesFormattedToEntities(List<IssueGridInlineDto> entities)
    {
        Guid[] issueIds = entities.Select(x => x.Id).ToArray();
        var issues =
            (
                from a in DatabaseContext.Issue
                join b in DatabaseContext.IssueHierarchy on a.Id equals b.ChildIssueId
                where issueIds.Contains((Guid)b.ParentIssueId)
                select new
                {
                    IssueId = b.ParentIssueId,
                    RelatedNumber = a.Number,
                    RelatedId = a.Id,
                }
            ).ToList();
        // The numbers and Ids are joined with ", " from the same filtered list, so they stay
        // aligned by position.
        entities.ForEach(x => x.ParentIssuesFormatted = string.Join(", ", issues.Where(y => (y.IssueId == x.Id)).Select(y => y.RelatedNumber)));
        entities.ForEach(x => x.ParentIssuesFormattedIds = string.Join(", ", issues.Where(y => (y.IssueId == x.Id)).Select(y => y.RelatedId)));
        return null;
    }

    /// <summary>
    /// This is the mirror of the previous method. It matches page rows on ChildIssueId and joins
    /// Issue on ParentIssueId, so IssuesFormatted lists the issues above each row.
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> populateChildIssuesFormattedToEntities(List<IssueGridInlineDto> entities)
    {
        Guid[] issueIds = entities.Select(x => x.Id).ToArray();
        var issues =
            (
                from a in DatabaseContext.Issue
                join b in DatabaseContext.IssueHierarchy on a.Id equals b.ParentIssueId
                where issueIds.Contains((Guid)b.ChildIssueId)
                select new
                {
                    IssueId = b.ChildIssueId,
                    RelatedNumber = a.Number,
                    RelatedId = a.Id,
                }
            ).ToList();
        entities.ForEach(x => x.IssuesFormatted = string.Join(", ", issues.Where(y => (y.IssueId == x.Id)).Select(y => y.RelatedNumber)));
        entities.ForEach(x => x.IssuesFormattedIds = string.Join(", ", issues.Where(y => (y.IssueId == x.Id)).Select(y => y.RelatedId)));
        return null;
    }

    /// <summary>
    /// Follows provider, provider field, smart form and IssueAssetRelation, and keeps only fields
    /// whose provider has DatabaseProviderForeignKey 4. The field DisplayValue of each match is
    /// joined with ", ".
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> PopulateAssetsFormattedToEntities(List<IssueGridInlineDto> entities)
    {
        Guid[] issueIds = entities.Select(x => x.Id).ToArray();
        var assets =
            (
                from a in DatabaseContext.SmartFormDatabaseProviders
                join ar in DatabaseContext.SmartFormDatabaseProvidersFields on a.Id equals ar.DatabaseProviderId
                join sf in DatabaseContext.SmartForm on ar.SmartFormFieldId equals sf.Id
                join ia in DatabaseContext.IssueAssetRelation on sf.Id equals ia.SmartFormId
                where a.DatabaseProviderForeignKey == 4 && issueIds.Contains(ia.IssueId)
                select new
                {
                    IssueId = ia.IssueId,
                    AssetDisplayValue = ar.DisplayValue,
                }
            ).ToList();
        entities.ForEach(x => x.AssetsFormatted = string.Join(", ", assets.Where(a => (a.IssueId == x.Id)).Select(y => y.AssetDisplayValue)));
        return null;
    }

    /// <summary>
    /// Lists the CaseFeatureHierarchy titles under the assets chosen in each issue's asset smart
    /// form, together with the matching parent Ids.
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> PopulateAssetCIsFormattedToEntities(List<IssueGridInlineDto> entities)
    {
        // This query has no page filter. It gathers the distinct DisplayValue Guids from the asset
        // fields of every issue that has an AssetSmartFormId.
        List<Guid> assetIds =
            (
                from a in DatabaseContext.Issue
                join sf in DatabaseContext.SmartForm on a.AssetSmartFormId equals sf.Id
                join t in DatabaseContext.SmartFormDatabaseProvidersFields on sf.Id equals t.SmartFormFieldId
                where a.AssetSmartFormId != null && t.DatabaseProviderForeignKey == 4
                select t.DisplayValue
            ).Distinct().ToList();
        // Uses the same joins without Distinct, which gives one row per issue and asset pair.
        // Lookup by page row happens later in memory.
        var assets =
            (
                from a in DatabaseContext.Issue
                join sf in DatabaseContext.SmartForm on a.AssetSmartFormId equals sf.Id
                join t in DatabaseContext.SmartFormDatabaseProvidersFields on sf.Id equals t.SmartFormFieldId
                where a.AssetSmartFormId != null && t.DatabaseProviderForeignKey == 4
                select new
                {
                    IssueId = (Guid?)a.Id,
                    AssetId = (Guid?)t.DisplayValue,
                }
            ).ToList();
        // Keeps only hierarchy rows whose ParentId is one of the asset Guids, so the per-row
        // lookup below matches on ParentId.
        var cis = DatabaseContext.CaseFeatureHierarchy
            .Where(x => assetIds.Contains(x.ParentId))
            .Select(x => new
            {
                ParentId = x.ParentId,
                Title = x.Title,
            })
            .ToList();
        foreach (var entity in entities)
        {
            // Ids are nullable here so that Contains can compare them directly with ParentId in
            // the next line.
            List<Guid?> entityAssetIds = assets.Where(a => a.IssueId == entity.Id).Select(a => a.AssetId).ToList();
            var entityCIs = cis.Where(x => entityAssetIds.Contains(x.ParentId)).ToList();

            entity.AssetCIsFormatted = string.Join(", ", entityCIs.Select(y => y.Title));
            // Writes each CI's ParentId, which is the asset Id, not the CI's own Id. An asset with
            // two CIs therefore shows up twice, aligned with the two titles.
            entity.AssetCIFormattedIds = string.Join(", ", entityCIs.Select(y => y.ParentId));
        }
        return null;
    }

    /// <summary>
    /// Joins Product to IssueHierarchy with the product Id in ParentIssueId, so a product counts as
    /// linked when a hierarchy row places it above the issue.
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> populateProductsFormattedToEntities(List<IssueGridInlineDto> entities)
    {
        Guid[] issueIds = entities.Select(x => x.Id).ToArray();
        var products =
            (
                from a in DatabaseContext.Product
                join la in DatabaseContext.IssueHierarchy on a.Id equals la.ParentIssueId
                where issueIds.Contains((Guid)la.ChildIssueId)
                select new
                {
                    IssueId = la.ChildIssueId,
                    ProductName = a.Name,
                }
            ).ToList();
        entities.ForEach(x => x.ProductsFormatted = string.Join(", ", products.Where(a => (a.IssueId == x.Id)).Select(y => y.ProductName)));

        return null;
    }

    /// <summary>
    /// Uses the same hierarchy pattern as products, but with Project rows placed above the issue.
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> populateProjectsFormattedToEntities(List<IssueGridInlineDto> entities)
    {
        Guid[] issueIds = entities.Select(x => x.Id).ToArray();
        var projects =
            (
                from a in DatabaseContext.Project
                join la in DatabaseContext.IssueHierarchy on a.Id equals la.ParentIssueId
                where issueIds.Contains((Guid)la.ChildIssueId)
                select new
                {
                    IssueId = la.ChildIssueId,
                    ProjectName = a.Name,
                }
            ).ToList();
        entities.ForEach(x => x.ProjectsFormatted = string.Join(", ", projects.Where(a => (a.IssueId == x.Id)).Select(y => y.ProjectName)));

        return null;
    }

    /// <summary>
    /// An inner join on Issue.AssetCIId, so issues with no matching CaseFeature get empty strings.
    /// Each issue has one AssetCIId, so the "; " join holds at most one name.
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> populateConfigurationItemsToEntities(List<IssueGridInlineDto> entities)
    {
        Guid[] issueIds = entities.Select(x => x.Id).ToArray();
        var cis =
            (
               from i in DatabaseContext.Issue
               join a in DatabaseContext.CaseFeature on i.AssetCIId equals a.Id
               where issueIds.Contains(i.Id)
               select new
               {
                    IssueId = i.Id,
                    ConfigurationItemName = a.Name,
                    Icon = a.Icon,
               }
            ).ToList();
        // Names and icons come from the same filtered list, so the icon at each position belongs
        // to the name at that position.
        entities.ForEach(x => x.ConfigurationItemsFormatted = string.Join("; ", cis.Where(y => (y.IssueId == x.Id)).Select(y => y.ConfigurationItemName)));
        entities.ForEach(x => x.ConfigurationItemsIcons = string.Join("; ", cis.Where(y => (y.IssueId == x.Id)).Select(y => y.Icon)));
        return null;
    }


    /// <summary>
    /// An inner join on ReporterOrganizationId that yields the organization's CommercialName. An
    /// issue with no reporter organization gets "".
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> populateOrganizationsToEntities(List<IssueGridInlineDto> entities)
    {
        Guid[] issueIds = entities.Select(x => x.Id).ToArray();
        var organizations =
            (
                from i in DatabaseContext.Issue
                join a in DatabaseContext.Organization on i.ReporterOrganizationId equals a.Id
                where issueIds.Contains(i.Id)
                select new
                {
                    IssueId = i.Id,
                    OrganizationName = a.CommercialName,
                }
            ).ToList();

        entities.ForEach(x => x.OrganizationsFormatted = string.Join(", ", organizations.Where(y => (y.IssueId == x.Id)).Select(y => y.OrganizationName)));

        return null;
    }

    /// <summary>
    /// Same as the previous method, but joins on ServiceCompanyId.
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> populateServiceCompaniesToEntities(List<IssueGridInlineDto> entities)
    {
        Guid[] issueIds = entities.Select(x => x.Id).ToArray();
        var organizations =
            (
                from i in DatabaseContext.Issue
                join a in DatabaseContext.Organization on i.ServiceCompanyId equals a.Id
                where issueIds.Contains(i.Id)
                select new
                {
                    IssueId = i.Id,
                    OrganizationName = a.CommercialName,
                }
            ).ToList();

        entities.ForEach(x => x.ServiceCompaniesFormatted = string.Join(", ", organizations.Where(y => (y.IssueId == x.Id)).Select(y => y.OrganizationName)));

        return null;
    }

    /// <summary>
    /// Builds one "name email phone" line per OrganizationContact of the issue's reporter person.
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> populateReporterOrganizationContacts(List<IssueGridInlineDto> entities)
    {
        Guid[] issueIds = entities.Select(x => x.Id).ToArray();
        // The Organization join only requires the contact's organization to exist, since none of
        // its columns are selected. A person with two contact rows yields two identical lines.
        var reporterOrganizationContacts =
            (
                from i in DatabaseContext.Issue
                join per in DatabaseContext.Person on i.ReporterPersonId equals per.Id
                join o in DatabaseContext.OrganizationContact on per.Id equals o.PeronId
                join org in DatabaseContext.Organization on o.OrganizationId equals org.Id
                where issueIds.Contains(i.Id)
                select new
                {
                    IssueId = i.Id,
                    OrganizationContactName = per.FirstName + " " + per.LastName,
                    OrganizationContactEmail = per.Email,
                    OrganizationContactPhone = per.PhoneNumber,
                }
            ).ToList();
        // The lines are separated with "\n", and within a line the three values are separated with
        // single spaces.
        entities.ForEach(x => x.ContactDetailsFormatted = string.Join("\n", reporterOrganizationContacts.Where(y => (y.IssueId == x.Id)).Select(y => y.OrganizationContactName + " " + y.OrganizationContactEmail + " " + y.OrganizationContactPhone.ToString())));
        return null;
    }

    /// <summary>
    /// Fills the reporter first name, last name, email and phone by matching each row's free-text
    /// ReporterPerson against the full names of people in the Person table.
    /// </summary>
    private List<KeyValuePair<string, Expression<Func<IssueGridInlineDto, bool>>>> getPersonsDetails(List<IssueGridInlineDto> entities)
    {
        // Loads every Person with no filter and reuses IssueGridInlineDto, through its "1"
        // properties, as a holder for each person's details.
        var detailss = DatabaseContext.Person.Select(x => new IssueGridInlineDto()
        {
            ReporterPerson1 = x.FirstName + " " + x.LastName,
            ReporterPersonEmail1 = x.Email,
            ReporterPersonPhone1 = x.PhoneNumber,
            ReporterPersonFirstName1 = x.FirstName,
            ReporterPersonLastName1 = x.LastName,
        }).ToList();
        entities.ForEach(x =>
        {
            // Both sides are lower-cased and passed through RemoveDiacriticsAndLower, and the
            // person's full name only has to appear as a substring of ReporterPerson. A person
            // with both names empty has the full name " ", which IsNullOrWhiteSpace skips. The
            // first matching person wins.
            var details = detailss.Where(d => !string.IsNullOrWhiteSpace(d.ReporterPerson1) && x.ReporterPerson.ToLower().RemoveDiacriticsAndLower().Contains(d.ReporterPerson1.ToLower().RemoveDiacriticsAndLower())).FirstOrDefault();
            // When no person matches, the four reporter properties keep whatever value they
            // already had.
            if (details != null)
            {
                x.ReporterPersonFirstName = details.ReporterPersonFirstName1;
                x.ReporterPersonLastName = details.ReporterPersonLastName1;
                x.ReporterPersonEmail = details.ReporterPersonEmail1;
                x.ReporterPersonPhone = details.ReporterPersonPhone1;
            }
        });
        return null;
    }

}
