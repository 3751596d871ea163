using Kendo.Mvc;
using Kendo.Mvc.Extensions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;
using Pelbefen.Web.DTO.Reports.ReportData;
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class IssueWorkLogDAORepository : CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>
{
    /// <summary>
    /// Gets the kendo grid extended model.
    /// </summary>
    /// <param name="filter">The filter.</param>
    private Expression<Func<IssueWorkLogEF, bool>> GetKendoGridExtendedModel(FilterDescriptor filter)
    {
        // The search text is upper-cased once here, and a null value becomes empty. Text
        // comparisons below that call ToUpper on the column therefore match regardless of case.
        string v = (filter.Value?.ToString() ?? string.Empty).ToString().ToUpper();
        // This is the LIKE pattern used for the translated-name filters. For example, "net"
        // becomes "%NET%", which matches any text containing NET.
        string searchPattern = $"%{v}%";

        // The language is read once so that every translated-name filter compares only the entries
        // in the user's own language.
        LanguageCode userLang = this._context.UserLanguage;

        if (filter.Member == nameof(IssueWorkLogGridDto.FullName))
        {
            // First and last name are joined without a space, and spaces are removed from the
            // search text. So "ANNA MAY" is searched as "ANNAMAY" and matches FirstName "Anna"
            // with LastName "May".
            return x => (x.Person.FirstName.ToUpper() + x.Person.LastName.ToUpper()).Contains(v.Replace(" ", ""));
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.IssueNumber))
        {
            return x => x.Issue.Number.ToUpper().Contains(v.Replace(" ", ""));
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.IssueSubject))
        {
            return x => x.Issue.Subject.Contains(v);
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.CommunicationChannel))
        {
            // The null check comes first, so issues without a channel are left out. A match needs
            // a name entry in the user's language whose upper-cased text fits the pattern.
            return x => x.Issue.CommunicationChannel != null
                        && x.Issue.CommunicationChannel.Name.Entries.Any(e =>
                            e.LanguageCode == userLang && EF.Functions.Like(e.Text.ToUpper(), searchPattern));
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.IssueCategory))
        {
            return x => x.Issue.IssueCategory != null
                        && x.Issue.IssueCategory.Name.Entries.Any(e =>
                            e.LanguageCode == userLang && EF.Functions.Like(e.Text.ToUpper(), searchPattern));
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.IssueCategoryFullPath))
        {
            return x => x.Issue.IssueCategory != null
                        && x.Issue.IssueCategory.FullPathName.Entries.Any(e =>
                            e.LanguageCode == userLang && EF.Functions.Like(e.Text.ToUpper(), searchPattern));
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.CreatedAt))
        {
            // CreatedAt is compared without a null test everywhere in this block. A null test
            // therefore matches no rows, and a not-null test matches every row.
            if (filter.Operator == FilterOperator.IsNull)
            {
                return y => false;
            }
            if (filter.Operator == FilterOperator.IsNotNull)
            {
                return y => true;
            }

            // When the text does not parse as a date, or the operator is not one of the three
            // below, the code falls through and the method ends by returning null. Comparisons use
            // only the date part, so 14:30 on a day equals that day.
            if (DateTime.TryParse(v, out var date))
            {
                if (filter.Operator == FilterOperator.IsEqualTo)
                {
                    return y => y.CreatedAt.Date == date.Date;
                }
                if (filter.Operator == FilterOperator.IsGreaterThanOrEqualTo)
                {
                    return y => y.CreatedAt.Date >= date.Date;
                }
                if (filter.Operator == FilterOperator.IsLessThanOrEqualTo)
                {
                    return y => y.CreatedAt.Date <= date.Date;
                }
            }
        }

        // Same rules as CreatedAt: a null test matches nothing, a not-null test matches
        // everything, and only the date part is compared.
        if (filter.Member == nameof(IssueWorkLogGridDto.WorkDate))
        {
            if (filter.Operator == FilterOperator.IsNull)
            {
                return y => false;
            }
            if (filter.Operator == FilterOperator.IsNotNull)
            {
                return y => true;
            }

            if (DateTime.TryParse(v, out var date))
            {
                if (filter.Operator == FilterOperator.IsEqualTo)
                {
                    return y => y.WorkDate.Date == date.Date;
                }
                if (filter.Operator == FilterOperator.IsGreaterThanOrEqualTo)
                {
                    return y => y.WorkDate.Date >= date.Date;
                }
                if (filter.Operator == FilterOperator.IsLessThanOrEqualTo)
                {
                    return y => y.WorkDate.Date <= date.Date;
                }
            }
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.CreatedDate))
        {
            if (filter.Operator == FilterOperator.IsNull)
            {
                return y => y.Issue.CreatedDate == null;
            }
            if (filter.Operator == FilterOperator.IsNotNull)
            {
                return y => y.Issue.CreatedDate != null;
            }

            if (DateTime.TryParse(v, out var date))
            {
                if (filter.Operator == FilterOperator.IsEqualTo)
                {
                    // HasValue is checked before the cast, so issues without a created date never
                    // match a date comparison.
                    return y => y.Issue.CreatedDate.HasValue && ((DateTime)y.Issue.CreatedDate).Date == date.Date;
                }
                if (filter.Operator == FilterOperator.IsGreaterThanOrEqualTo)
                {
                    return y => y.Issue.CreatedDate.HasValue && ((DateTime)y.Issue.CreatedDate).Date >= date.Date;
                }
                if (filter.Operator == FilterOperator.IsLessThanOrEqualTo)
                {
                    return y => y.Issue.CreatedDate.HasValue && ((DateTime)y.Issue.CreatedDate).Date <= date.Date;
                }
            }
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.ClosedDate))
        {
            if (filter.Operator == FilterOperator.IsNull)
            {
                return y => y.Issue.ClosedDate == null;
            }
            if (filter.Operator == FilterOperator.IsNotNull)
            {
                return y => y.Issue.ClosedDate != null;
            }

            if (DateTime.TryParse(v, out var date))
            {
                if (filter.Operator == FilterOperator.IsEqualTo)
                {
                    return y => y.Issue.ClosedDate.HasValue && ((DateTime)y.Issue.ClosedDate).Date == date.Date;
                }
                if (filter.Operator == FilterOperator.IsGreaterThanOrEqualTo)
                {
                    return y => y.Issue.ClosedDate.HasValue && ((DateTime)y.Issue.ClosedDate).Date >= date.Date;
                }
                if (filter.Operator == FilterOperator.IsLessThanOrEqualTo)
                {
                    return y => y.Issue.ClosedDate.HasValue && ((DateTime)y.Issue.ClosedDate).Date <= date.Date;
                }
            }
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterOrganization))
        {
            // The Id check makes sure the organization link exists before its Name is read. Only
            // the search text is trimmed; inner spaces are kept.
            return (x) => x.Issue.ReporterOrganizationId.HasValue && x.Issue.ReporterOrganization.Name.ToUpper().Contains(v.Trim());
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterOrganizationalStructure))
        {
            return (x) => x.Issue.ReporterOrganizationalStructureId.HasValue && x.Issue.ReporterOrganizationalStructure.Name.ToUpper().Contains(v.Trim());
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterLocationStructure))
        {
            return (x) => x.Issue.ReporterLocationStructureId.HasValue && x.Issue.ReporterLocationStructure.Name.ToUpper().Contains(v.Trim());
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterLocation))
        {
            // Free-text reporter fields are matched with an upper-cased contains. There is no Id
            // guard on these fields.
            return (x) => x.Issue.ReporterLocation.ToUpper().Contains(v.Trim());
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterDepartment))
        {
            return (x) => x.Issue.ReporterDepartment.ToUpper().Contains(v.Trim());
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterCompany))
        {
            return (x) => x.Issue.ReporterCompany.ToUpper().Contains(v.Trim());
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterCostCenter))
        {
            return (x) => x.Issue.ReporterCostCenter.ToUpper().Contains(v.Trim());
        }

        if (filter.Member == nameof(IssueDto.ConfigurationItemsFormatted))
        {
            // The value is treated as a comma-separated list. Blank items are dropped and the rest
            // are lower-cased to match the lower-cased DisplayValue. Items are not trimmed, so
            // "PC1, SRV" gives "pc1" and " srv".
            var filterValues = v.Split(",")
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .Select(x => x.ToLower());

            // Each item becomes its own condition. An issue matches an item when any of its
            // relations has a configuration item whose DisplayValue contains that item.
            var filters = filterValues.ToList().ConvertAll<Expression<Func<IssueWorkLogEF, bool>>>(x =>
                worklog => worklog.Issue.IssueRelationIssue.Any(r => r.ConfigurationItemId.HasValue
                                                                     && r.ConfigurationItem.DisplayValue.ToLower().Contains(x)));


            // When the value holds only commas or whitespace, no rows match.
            if (!filters.Any())
            {
                return y => false;
            }

            // All item conditions are joined with AND, so every item must be found among the
            // issue's configuration items. The seed is filters[0], so the first condition is
            // joined with itself, which does not change the result. Expand inlines the LinqKit And
            // so that EF Core can translate the expression.
            return filters.Aggregate(filters[0], (current, next) => current.And(next)).Expand();
        }

        return null;
    }

    /// <summary>
    /// Gets the kendo grid sort descriptor model.
    /// </summary>
    /// <param name="filter">The filter.</param>
    private Expression<Func<IssueWorkLogEF, object>> GetKendoGridSortDescriptorModel(SortDescriptor filter)
    {
        if (filter.Member == nameof(IssueWorkLogGridDto.FullName))
        {
            // Sorting uses "First Last" with a space, even though the FullName filter removes
            // spaces.
            return x => x.Person.FirstName + " " + x.Person.LastName;
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.IssueNumber))
        {
            return x => x.Issue.Number;
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.IssueSubject))
        {
            return x => x.Issue.Subject;
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.CommunicationChannel))
        {
            // Sorting uses the name text in the user's language. An issue with no such entry, or
            // no channel, gets a null key.
            return x => x.Issue.CommunicationChannel.Name.Entries.FirstOrDefault(e => e.LanguageCode == this._context.UserLanguage).Text;
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.IssueCategory))
        {
            return x => x.Issue.IssueCategory.Name.Entries.FirstOrDefault(e => e.LanguageCode == this._context.UserLanguage).Text;
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.IssueCategoryFullPath))
        {
            return x => x.Issue.IssueCategory.FullPathName.Entries.FirstOrDefault(e => e.LanguageCode == this._context.UserLanguage).Text;
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.CreatedDate))
        {
            return x => x.Issue.CreatedDate;
        }

        if (filter.Member == nameof(IssueWorkLogGridDto.ClosedDate))
        {
            return x => x.Issue.ClosedDate;
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterOrganization))
        {
            return (x) => x.Issue.ReporterOrganization.Name;
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterOrganizationalStructure))
        {
            return (x) => x.Issue.ReporterOrganizationalStructure.Name;
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterLocationStructure))
        {
            return (x) => x.Issue.ReporterLocationStructure.Name;
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterLocation))
        {
            return (x) => x.Issue.ReporterLocation;
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterCompany))
        {
            return (x) => x.Issue.ReporterCompany;
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterDepartment))
        {
            return (x) => x.Issue.ReporterDepartment;
        }
        if (filter.Member == nameof(IssueWorkLogGridDto.ReporterCostCenter))
        {
            return (x) => x.Issue.ReporterCostCenter;
        }

        if (filter.Member == nameof(IssueNavigationDto.ConfigurationItemsFormatted))
        {
            // This column sorts by the number of linked configuration items, not by their
            // formatted text.
            return (x) => x.Issue.IssueRelationIssue.Where(r => r.ConfigurationItemId.HasValue).Count();
        }

        return null;
    }
}
