/*
 * Translates Kendo grid filter and sort descriptors into LINQ expressions over IssueWorkLogEF, and
 * defines a row type for work time grouped by person and date. Only a fixed set of member names
 * gets an expression: person full name, translated channel and category names, and the CreatedAt
 * and WorkDate columns for filtering. Any other member, and any unhandled operator, yields null.
 * Translated names are matched against the entry whose language code equals _context.UserLanguage.
 */
using System.Linq.Expressions;
using AutoMapper;
using Kendo.Mvc;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;

using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.Reports.ReportData;
using System;
using System.Data.SqlTypes;
using System.Linq;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository for <see cref="IssueWorkLog"/>.
/// </summary>
public partial class IssueWorkLogDAORepository

	: CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>

{

	/// <summary>
	/// Row shape for work-time reports: one person, date, worklog type and reporter organization
	/// with total and billable work time.
	/// </summary>
	public class ReportWorkTimeGroupedByPersonInTimeItem

	{

		public Guid Id { get; set; }

		public Guid? PersonId { get; set; }

		public DateTime WorkDate { get; set; }

		public int WorkTime { get; set; }

		public int WorkTimeToBilling { get; set; }

		public Guid? WorklogTypeId { get; set; }

		public Guid? ReporterOrganizationId { get; set; }

	}



	private Expression<Func<IssueWorkLogEF, bool>> GetFilterPredicate(FilterDescriptor filter)

	{

		// A null filter value becomes an empty string, and the value is upper-cased, so "Ann Lee"
		// becomes "ANN LEE".
		var v = (filter.Value?.ToString() ?? "").ToString().ToUpper();

		// Names are joined without a space and spaces are removed from the value, so "Ann Lee"
		// matches a person stored as Ann and Lee.
		if (filter.Member == "Person.FullName")

			return x => (x.Person.FirstName.ToUpper() + x.Person.LastName.ToUpper()).Contains(v.Replace(" ", ""));

		if (filter.Member == "Issue.CommunicationChannel.NameTranslated")

			return x => x.Issue.CommunicationChannel.Name.Entries.Any(e => e.LanguageCode == _context.UserLanguage && e.Text.Contains(v));

		if (filter.Member == "Issue.IssueCategory.NameTranslated")

			return x => x.Issue.IssueCategory.Name.Entries.Any(e => e.LanguageCode == _context.UserLanguage && e.Text.Contains(v));

		if (filter.Member == "CreatedAt")

		{

			// CreatedAt is treated as never null: IsNull matches no rows and IsNotNull matches
			// all.
			if (filter.Operator == FilterOperator.IsNull) return y => false;

			if (filter.Operator == FilterOperator.IsNotNull) return y => true;

			// An unparsable value, or any operator other than the three below, drops through and
			// ends in null.
			if (DateTime.TryParse(v, out var date))

			{

				// Only the date part is compared, so the time of day is ignored.
				if (filter.Operator == FilterOperator.IsEqualTo)

					return y => y.CreatedAt.Date == date.Date;



				if (filter.Operator == FilterOperator.IsGreaterThanOrEqualTo)

					return y => y.CreatedAt.Date >= date.Date;

				if (filter.Operator == FilterOperator.IsLessThanOrEqualTo)

					return y => y.CreatedAt.Date <= date.Date;

			}

		}

		if (filter.Member == "WorkDate")

		{

			if (filter.Operator == FilterOperator.IsNull) return y => false;

			if (filter.Operator == FilterOperator.IsNotNull) return y => true;

			if (DateTime.TryParse(v, out var date))

			{

				if (filter.Operator == FilterOperator.IsEqualTo)

					return y => y.WorkDate.Date == date.Date;

				if (filter.Operator == FilterOperator.IsGreaterThanOrEqualTo)

					return y => y.WorkDate.Date >= date.Date;

				if (filter.Operator == FilterOperator.IsLessThanOrEqualTo)

					return y => y.WorkDate.Date <= date.Date;

			}
		}

		return null;

	}



	private Expression<Func<IssueWorkLogEF, object>> GetSortExpression(SortDescriptor filter)

	{

		// Sorting joins names with a space, unlike the space-free filter match.
		if (filter.Member == "Person.FullName")

		{

			return x => x.Person.FirstName + " " + x.Person.LastName;

		}

		else if (filter.Member == "Issue.CommunicationChannel.NameTranslated")

			return x => (object)(x.Issue.CommunicationChannel.Name.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage).Text);

		else if (filter.Member == "Issue.IssueCategory.NameTranslated")

			return x => (object)(x.Issue.IssueCategory.Name.Entries.FirstOrDefault(e => e.LanguageCode == _context.UserLanguage).Text);

		// Members other than the three above get no sort expression.
		return null;

	}

}
