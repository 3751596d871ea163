/*
 * Translates a grid FilterDescriptor whose Member starts with "HorizonFilter." (but not
 * "HorizonFilter.Attributes") into a predicate expression over IssueWorkLogEF rows. The second
 * dotted segment of Member picks the column, and the operator picks the comparison. The value is
 * first normalized to an uppercase string, and dates are taken from it when needed. Any unmatched
 * member, column or operator yields null.
 */
using System.Linq.Expressions;
using AutoMapper;
using Kendo.Mvc;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.IssueWorkLog;

namespace Pelbefen.DataAccess.Core.Repositories
{
	public partial class IssueWorkLogDAORepository : CRUDDAORepository<IssueWorkLog, IssueWorkLogEF>
	{
		protected Expression<Func<IssueWorkLogEF, bool>>? OnCriteriaFilterChanged(FilterDescriptor filter)
		{
			//HorizonFilter super filterHorizon to nema configured DataSource
			if (filter.Member.StartsWith("HorizonFilter.") && !filter.Member.StartsWith("HorizonFilter.Attributes"))
			{
				// A null value becomes an empty string. Uppercasing lets the "{TIMESTAMP}" check
				// below match, and makes Description comparisons case-insensitive because the row
				// side is uppercased too.
				var v = (filter.Value?.ToString() ?? "").ToUpper();
				// "HorizonFilter.WorkDate" gives "WorkDate". Any deeper segments are ignored.
				var property = filter.Member.Split('.')[1];
				// Stays at DateTime.MinValue when the value is neither a DateTime nor a
				// "{TIMESTAMP}" string.
				var date = new DateTime();
				if (filter.Value is DateTime)
				{
					// The DateTime is rebuilt from its culture-formatted ToString text.
					date = string.IsNullOrEmpty(v) ? new DateTime() : Convert.ToDateTime(v);
				}
				if (v.StartsWith("{TIMESTAMP}"))
				{
					// The marker is stripped, the rest is parsed as a double, converted by
					// UnixTimestampToDateTime and shifted to local time.
					date = Convert.ToDouble(v.Replace("{TIMESTAMP}", "")).UnixTimestampToDateTime().ToLocalTime();
				}

				if (property == "CreatedAt")
				{
					// Only the calendar day is compared, so a filter of any time on a day matches
					// every row of that day.
					if (filter.Operator == FilterOperator.IsEqualTo) return (y) => y.CreatedAt.Date == date.Date;
					if (filter.Operator == FilterOperator.IsGreaterThanOrEqualTo) return (y) => y.CreatedAt.Date >= date.Date;
					if (filter.Operator == FilterOperator.IsLessThanOrEqualTo) return (y) => y.CreatedAt.Date <= date.Date;
				}
				if (property == "WorkDate")
				{
					if (filter.Operator == FilterOperator.IsEqualTo) return (y) => y.WorkDate.Date == date.Date;
					if (filter.Operator == FilterOperator.IsGreaterThanOrEqualTo) return (y) => y.WorkDate.Date >= date.Date;
					if (filter.Operator == FilterOperator.IsLessThanOrEqualTo) return (y) => y.WorkDate.Date <= date.Date;
				}
				if (property == "WorkStop")
				{
					// Rows with no WorkStop fail all three date comparisons. Only IsNull selects
					// them.
					if (filter.Operator == FilterOperator.IsEqualTo) return (y) => y.WorkStop.HasValue && y.WorkStop.Value.Date == date.Date;
					if (filter.Operator == FilterOperator.IsGreaterThanOrEqualTo) return (y) => y.WorkStop.HasValue && y.WorkStop.Value.Date >= date.Date;
					if (filter.Operator == FilterOperator.IsLessThanOrEqualTo) return (y) => y.WorkStop.HasValue && y.WorkStop.Value.Date <= date.Date;
					if (filter.Operator == FilterOperator.IsNotNull) return (y) => y.WorkStop.HasValue == true;
					if (filter.Operator == FilterOperator.IsNull) return (y) => y.WorkStop.HasValue == false;
				}
				if (property == "WorkTime")
				{
					// int.Parse is written inside the expression, so a non-integer value fails
					// wherever the predicate is evaluated, not here.
					if (filter.Operator == FilterOperator.IsEqualTo) return (y) => y.WorkTime == int.Parse(v);
					if (filter.Operator == FilterOperator.IsNotEqualTo) return (y) => y.WorkTime != int.Parse(v);
					if (filter.Operator == FilterOperator.IsGreaterThanOrEqualTo) return (y) => y.WorkTime >= int.Parse(v);
					if (filter.Operator == FilterOperator.IsLessThanOrEqualTo) return (y) => y.WorkTime <= int.Parse(v);
				}
				if (property == "WorkTimeToBilling")
				{
					if (filter.Operator == FilterOperator.IsEqualTo) return (y) => y.WorkTimeToBilling == int.Parse(v);
					if (filter.Operator == FilterOperator.IsNotEqualTo) return (y) => y.WorkTimeToBilling != int.Parse(v);
					if (filter.Operator == FilterOperator.IsGreaterThanOrEqualTo) return (y) => y.WorkTimeToBilling >= int.Parse(v);
					if (filter.Operator == FilterOperator.IsLessThanOrEqualTo) return (y) => y.WorkTimeToBilling <= int.Parse(v);
				}
				if (property == "PersonId")
				{
					// A row with no Person is handled only by IsEmpty and IsNotEmpty.
					if (filter.Operator == FilterOperator.IsEqualTo) return (y) => y.Person!.Id == new Guid(v);
					if (filter.Operator == FilterOperator.IsNotEqualTo) return (y) => y.Person!.Id != new Guid(v);
					if (filter.Operator == FilterOperator.IsEmpty) return (y) => y.Person == null;
					if (filter.Operator == FilterOperator.IsNotEmpty) return (y) => y.Person != null;
				}
				if (property == "IssueWorkLogTypes")
				{
					if (filter.Operator == FilterOperator.IsNull) return y => y.WorklogTypeId == null;
					if (filter.Operator == FilterOperator.IsNotNull) return y => y.WorklogTypeId != null;

					// The value is a comma-separated id list, and entries that fail to parse are
					// dropped. "A,x,B" with A and B valid Guids gives two ids. An empty value
					// gives an empty list.
					var ids = v.Split(',')
						.Select(x => Guid.TryParse(x, out var g) ? g : (Guid?)null)
						.Where(g => g.HasValue)
						.Select(g => g.Value)
						.ToList();

					if (filter.Operator == FilterOperator.Contains) return y => y.WorklogTypeId != null && ids.Contains(y.WorklogTypeId.Value);
					// Rows with no type are excluded here as well. With an empty id list, this
					// keeps every row that has a type.
					if (filter.Operator == FilterOperator.DoesNotContain) return y => y.WorklogTypeId != null && !ids.Contains(y.WorklogTypeId.Value);
				}
				if (property == "Description")
				{
					// Every operator other than Contains, IsEqualTo and StartsWith is treated as "does not contain".
					if (filter.Operator == FilterOperator.Contains) return (y) => y.Description.ToUpper().Contains(v);
					// This is an exact match on the whole description after both sides are
					// uppercased.
					if (filter.Operator == FilterOperator.IsEqualTo) return (y) => y.Description.ToUpper() == v;
					if (filter.Operator == FilterOperator.StartsWith) return (y) => y.Description.ToUpper().StartsWith(v);
					else return (y) => !y.Description.ToUpper().Contains(v);
				}
			}


			// The Description branch never reaches here, because every operator returns inside it.
			return null;
		}
	}
}
