/*
 * Reads and queries logon audit records through EF Core for one concrete entity pair, on top of
 * the generic CRUD repository. Two methods look up a user's logon history, matching the entered
 * login without regard to case. GetAllAsync maps grid filter and sort members that name computed
 * or prefixed fields to query expressions, then hands the query to the base class's paging. The
 * two grouped methods build lookups of each user's or login's most recent successful session
 * start.
 */
#nullable disable

using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Audit;
using Pelbefen.Domain.Entities.Audits;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
  public class AuditLogonDAORepository : CRUDDAORepository<AuditLogon, AuditLogonEF>
  {
    public AuditLogonDAORepository(EntityContext context, AutoMapper.IMapper mapper) : base(context, mapper)
    {
    }

    protected override DbSet<AuditLogonEF> GetEntityRepository()
    {
      return _context.AuditLogon;
    }

    /// <summary>
    /// Counts failed logons after the later of the user's last successful logon and dateFrom. For
    /// example, with a last success at 10:00 and dateFrom 09:00, only failures after 10:00 count;
    /// with no success ever, failures after dateFrom count.
    /// </summary>
    public async Task<int> GetLastFailedLoginAttemptsCount(string username, DateTime dateFrom)
    {
      // Sorting ascending and taking the last match gives the most recent successful logon.
      var lastLogon = await _context.AuditLogon.OrderBy(x => x.SessionStartTime).LastOrDefaultAsync(x => x.EnteredLogin.ToLower() == username.ToLower() && x.IsSuccesfull == true);
      var minDate = lastLogon?.SessionStartTime;

      if (minDate == null || minDate < dateFrom)
      {
        minDate = dateFrom;
      }

      // The comparison is strict, so a failure stamped exactly at minDate is not counted.
      return await _context.AuditLogon.CountAsync(x => x.EnteredLogin.ToLower() == username.ToLower() && x.SessionStartTime > minDate && x.IsSuccesfull == false);
    }

    public Task<DateTime?> GetLastSuccessfullLoginDate(string username)
    {
      // The cast to DateTime? makes the result null when the user has no successful logon, instead
      // of DateTime.MinValue.
      return _context.AuditLogon.OrderByDescending(x => x.SessionStartTime).Where(x => x.IsSuccesfull && x.EnteredLogin.ToLower() == username.ToLower()).Select(x => (DateTime?)x.SessionStartTime).FirstOrDefaultAsync();
    }

    public override async Task<DataAccessResult<AuditLogon>> GetAllAsync(DataQuery dataQuery)
    {
      IQueryable<AuditLogonEF> baseQuery = GetEntityRepository();

      new DataFilterBuilder<AuditLogonEF>()
          .AddFilterProvider(filter =>
          {
            // A null value becomes an empty string, and the value is upper-cased to match the
            // ToUpper calls on the columns, which makes text filters case-insensitive.
            string filterValue = (filter.Value?.ToString() ?? "").ToString().ToUpper();
            DateTime dateTimeValue = default;

            if (filterValue.StartsWith("{TIMESTAMP}"))
            {
              dateTimeValue = Convert.ToDouble(filterValue.Replace("{TIMESTAMP}", "")).UnixTimestampToDateTime().ToLocalTime();
            }

            if (filter.Member == "User.FullName")
            {
              // Matches either name order, so "SMITH JOHN" finds a user whose first name is John
              // and whose last name is Smith.
              return y => (
                  y.User.FirstName + " " + y.User.LastName).ToUpper().Contains(filterValue) ||
                  (y.User.LastName + " " + y.User.FirstName).ToUpper().Contains(filterValue);
            }

            if (filter.Member == "HorizonFilter.AuditLogon.EnteredLogin")
            {
              if (filter.Operator == Kendo.Mvc.FilterOperator.Contains)
              {
                return y => y.EnteredLogin.ToUpper().Contains(filterValue);
              }
              else if (filter.Operator == Kendo.Mvc.FilterOperator.DoesNotContain)
              {
                return y => !y.EnteredLogin.ToUpper().Contains(filterValue);
              }
              else if (filter.Operator == Kendo.Mvc.FilterOperator.IsNull)
              {
                return y => y.EnteredLogin == null;
              }
              else if (filter.Operator == Kendo.Mvc.FilterOperator.IsNotNull)
              {
                return y => y.EnteredLogin != null;
              }
            }

            if (filter.Member == "HorizonFilter.AuditLogon.SessionStartTime")
            {
              if (filter.Operator == Kendo.Mvc.FilterOperator.IsNotNull)
              {
                return y => y.SessionStartTime != null;
              }
              else if (filter.Operator == Kendo.Mvc.FilterOperator.IsNull)
              {
                return y => y.SessionStartTime == null;
              }
              else if (filter.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
              {
                // Only the date parts are compared, so any time on the chosen day matches.
                return y => y.SessionStartTime.Date == dateTimeValue.Date;
              }
              else if (filter.Operator == Kendo.Mvc.FilterOperator.IsGreaterThanOrEqualTo)
              {
                return y => y.SessionStartTime.Date >= dateTimeValue.Date;
              }
              else if (filter.Operator == Kendo.Mvc.FilterOperator.IsLessThanOrEqualTo)
              {
                return y => y.SessionStartTime.Date <= dateTimeValue.Date;
              }
            }

            if (filter.Member == "HorizonFilter.AuditLogon.IsSuccesfull")
            {
              // The boolean is compared through its upper-cased text. A filter value of "true"
              // becomes "TRUE", which equals True.ToString().ToUpper().
              return y => y.IsSuccesfull.ToString().ToUpper() == filterValue;
            }

            // Members this provider does not handle, and operators the branches above skip, get no
            // custom expression.
            return null;
          })
          .AddSortProvider(sort =>
          {
            if (sort.Member == "User.FullName")
            {
              // The sort key is always first name then last name, whichever order the filter
              // matched.
              return y => y.User.FirstName + " " + y.User.LastName;
            }

            return null;
          })
          .BuildAndApply(dataQuery.DataSourceRequest);

      return await base.GetAllAsync(baseQuery, dataQuery);
    }

    public async Task<Dictionary<Guid?, DateTime>> GetGroupedPersonLastLoginDate()
    {
      // Rows without a UserId are left out. Each user maps to the latest start time among their
      // successful sessions.
      return await _context.AuditLogon.Where(x => x.UserId != null && x.IsSuccesfull == true).GroupBy(x => x.UserId).Select(x => new { x.Key, SessionStartTime = x.Max(x => x.SessionStartTime) })
      .ToDictionaryAsync(x => x.Key, x => x.SessionStartTime);
    }

    public async Task<Dictionary<string, DateTime>> GetGroupedUserNameLastLoginDate()
    {
      // Null and empty logins are left out. The key is the login text as stored.
      return await _context.AuditLogon.Where(x => x.EnteredLogin != null && string.IsNullOrEmpty(x.EnteredLogin) == false && x.IsSuccesfull == true).GroupBy(x => x.EnteredLogin).Select(x => new { x.Key, SessionStartTime = x.Max(x => x.SessionStartTime) })
      .ToDictionaryAsync(x => x.Key, x => x.SessionStartTime);
    }
  }
}
