using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Returns list of Issues that create special document keys for InForm Report. 
        /// Selected are issues that represent new transactions with list of their quantities.
        /// </summary>
        /// <param name="dateFrom">Date - Time of first Issue creation</param>
        /// <param name="dateTo">Date - Time of last Issue creation</param>
        /// <param name="categoryIds">List of Categories ids to select related items.</param>
        public async Task<List<ELRENOEnovaReportItem>> GetReportItemsForELRENOEnovaAsync(DateTime dateFrom, DateTime dateTo, List<Guid> categoryIds)
        {
            // The query runs here, and the loop below works on the loaded rows. Only issues
            // created between dateFrom and dateTo inclusive are kept. The issue must have a
            // customer with a nature in categoryIds and a nature relation in categoryIds. Its
            // urgency name in the user language must equal "K".
            var issueEntities = _context.Issues
                .Where(x => (x.IssueUrgencyId.HasValue &&
                x.IssueUrgency.Name.Entries.Any(e => e.LanguageCode == (int)_context.UserLanguage) == true &&
                x.IssueUrgency.Name.Entries.FirstOrDefault(e => e.LanguageCode == (int)_context.UserLanguage).Text == "K" &&
                x.CreatedAt >= dateFrom &&
                x.CreatedAt <= dateTo &&
                x.IssueCustomerRelations.Any(cr => cr.Customer != null &&
                            cr.Customer.CustomerNatures.Any(cn => cn.Customer.CustomerNatures.Any(cnn => cnn.Nature != null && categoryIds.Contains(cnn.NatureId)))) &&
                x.IssueNatureRelations.Any(cnr => cnr.Nature != null && categoryIds.Contains(cnr.NatureId))
                )
                )
                .Select(x => new
                {
                    TransactionNumber = x.Code,
                    x.AttentionSign,
                    Vat = x.IssueCustomerRelations.FirstOrDefault(e => e.IssueRelationTypeId == (int)Pelbefen.Domain.Enums.IssueRelationType.Vat),
                    x.IssueCustomerRelations,
                    x.IssueNatureRelations,
                    x.Cena
                }).ToList();
            var issuesEnovaReportItems = new List<ELRENOEnovaReportItem>();
            foreach (var issue in issueEntities)
            {
                // Only the first Issuer relation is used here. The loop below walks every Issuer
                // relation on its own.
                var issueCustomer = issue.IssueCustomerRelations.FirstOrDefault(e => e.IssueRelationTypeId == (int)Pelbefen.Domain.Enums.IssueRelationType.Issuer);
                // Vat becomes a multiplier, 1 plus Percentage / 100. It stays 1 when the issue has
                // no Vat relation.
                var vat = 1 + (issue.Vat != null ? (issue.Vat.Percentage / 100) : 0);

                // With no customer relations, issueCustomer is null, so every customer field below
                // is set to null. One row is added without Sku or Quantity.
                if (issue.IssueCustomerRelations.Count == 0)
                {
                    var issuesEnovaReportItem = new ELRENOEnovaReportItem();

                    issuesEnovaReportItem.TransactionNumber = issue.TransactionNumber;
                    issuesEnovaReportItem.AttentionSign = issue.AttentionSign;
                    issuesEnovaReportItem.Vat = vat;

                    issuesEnovaReportItem.CustomerCode = issueCustomer?.Customer?.Identification;
                    issuesEnovaReportItem.CustomerName = issueCustomer?.Customer?.Name;
                    issuesEnovaReportItem.CustomerIdentificationNumber = issueCustomer?.Customer?.TaxNumber;
                    issuesEnovaReportItem.CustomerCity = issueCustomer?.BillingAddress?.Municipality?.Name;
                    issuesEnovaReportItem.CustomerStreetAddress = issueCustomer?.BillingAddress?.Street;
                    issuesEnovaReportItem.CustomerPostNumber = issueCustomer?.BillingAddress?.Municipality?.DestrictNumber;
                    issuesEnovaReportItem.CustomerCountryCode = issueCustomer?.BillingAddress?.Municipality?.Country?.Alpha2;

                    var geoRegionString = issueCustomer?.BillingAddress?.Municipality?.Name;
                    // The location prefix depends only on the billing country code. A missing
                    // address or country takes the "TUJA " branch, and the municipality name is
                    // then null.
                    if (issueCustomer?.BillingAddress?.Municipality?.Country?.Alpha2 == "SI")
                    {
                        issuesEnovaReportItem.CustomerGeoLocation = "SLO " + geoRegionString;
                    }
                    else
                    {
                        issuesEnovaReportItem.CustomerGeoLocation = "TUJA " + geoRegionString;
                    }
                    issuesEnovaReportItem.Price = issue.Cena;
                    issuesEnovaReportItems.Add(issuesEnovaReportItem);
                }
                else
                {
                    // Relations of any type other than Issuer add no rows.
                    foreach (var customer in issue.IssueCustomerRelations)
                    {
                        if (customer.IssueRelationTypeId == (int)Pelbefen.Domain.Enums.IssueRelationType.Issuer)
                        {
                            var issuesEnovaReportItem = new ELRENOEnovaReportItem();

                            issuesEnovaReportItem.TransactionNumber = issue.TransactionNumber;
                            issuesEnovaReportItem.AttentionSign = issue.AttentionSign;
                            issuesEnovaReportItem.Vat = vat;

                            issuesEnovaReportItem.CustomerCode = customer?.Customer?.Identification;
                            issuesEnovaReportItem.CustomerName = customer?.Customer?.Name;
                            issuesEnovaReportItem.CustomerIdentificationNumber = customer?.Customer?.TaxNumber;
                            issuesEnovaReportItem.CustomerCity = customer?.BillingAddress?.Municipality?.Name;
                            issuesEnovaReportItem.CustomerStreetAddress = customer?.BillingAddress?.Street;
                            issuesEnovaReportItem.CustomerPostNumber = customer?.BillingAddress?.Municipality?.DestrictNumber;
                            issuesEnovaReportItem.CustomerCountryCode = customer?.BillingAddress?.Municipality?.Country?.Alpha2;

                            var geoRegionString = customer?.BillingAddress?.Municipality?.Name;
                            if (customer?.BillingAddress?.Municipality?.Country?.Alpha2 == "SI")
                            {
                                issuesEnovaReportItem.CustomerGeoLocation = "SLO " + geoRegionString;
                            }
                            else
                            {
                                issuesEnovaReportItem.CustomerGeoLocation = "TUJA " + geoRegionString;
                            }                            
                            issuesEnovaReportItem.Price = issue.Cena;

                            // Sku and Quantity come from each nature relation in turn. The row
                            // object is added once per nature relation. An Issuer with no nature
                            // relations adds no row.
                            foreach (var nature in issue.IssueNatureRelations)
                            {
                                // The EAN is preferred when it has non-whitespace text. Otherwise
                                // the nature code is used, or null if the nature is not loaded.
                                issuesEnovaReportItem.Sku = !string.IsNullOrWhiteSpace(nature.Nature?.Ean) ? nature.Nature.Ean : nature.Nature?.Code;
                                issuesEnovaReportItem.Quantity = nature.Quantity;
                                issuesEnovaReportItems.Add(issuesEnovaReportItem);
                            }
                        }
                    }
                }
            }
            return issuesEnovaReportItems;
        }
    }
}
