/*
 * Serves reservation data to a Kendo-based console. Index shows the list page only to users
 * holding one of two permissions. All and AllReservedAssets adjust a date range, fetch
 * reservations through apiContext.Issues.GetAllReservations and return grid JSON. All returns the
 * reservations themselves, while AllReservedAssets returns the distinct assets they reserve.
 * Conflictis reads reservation attributes from a posted issue form and asks the API for
 * conflicting reservations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.HelpDesk.Reservation;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;

namespace Pelbefen.Web.Console.Controllers;

[Authorize()]
public class ReservationsController : BaseHorizonController
{
    public ReservationsController(ApiContext apiContext, NotificationService notificationService, IMapper mapper) 
        : base(apiContext, notificationService, mapper)
    {
    }

    [MarkedAsSecured("This action is secured internally.")]

    public IActionResult Index()
    {
        // Either permission is enough; a user with neither gets a 401 response instead of the
        // view.
        if (User.HasPermission(PermissionCode.AccessToPreviewIssueViewList)
            || User.HasPermission(PermissionCode.AccessToPreviewReservationsList))
        {
            return View();
        }
        else
        {
            return Unauthorized();
        }
    }

    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> All([DataSourceRequest] DataSourceRequest request, DateTime? startDate, DateTime? endDate, List<Guid> assetFilter = null)
    {
        // When both are equal, both are cut to midnight and the end gets a day added below.
        // Example: both at 5 May 14:30 give 5 May 00:00 to 6 May 00:00.
        if (startDate!=null&&startDate==endDate)
        {
            //provided start date and end date are the same, meaning they ended up the same from the calendar, so we want 0:00 - 23:59 not the current time at every query
            startDate = ((DateTime)startDate).Date;
            endDate = startDate;
        }
        // When the two dates differ, nothing is cut to midnight, so the end keeps its time of day
        // before the day is added.
        if (endDate != null)
        {
            endDate = ((DateTime)endDate).AddDays(1); //goes from 0am on one date to 24am next date, which is actually 12am the following day.
        }
        var data = await apiContext.Issues.GetAllReservations(Request, startDate, endDate, assetFilter);

        // Each returned DTO is wrapped in a ReservationVM before being sent to the grid.
        var requestResult = data.ToDataSourceResult(dto => new ReservationVM(dto));
        return Json(requestResult);
    }


    [MarkedAsSecured("This action is secured internally.")]
    public async Task<JsonResult> AllReservedAssets([DataSourceRequest] DataSourceRequest request,DateTime? startDate=default, DateTime? endDate=default, List<Guid> assetFilter = null)
    {
        // An empty filter list becomes null, so it is passed on the same way as no filter at all.
        if(assetFilter!=null && !assetFilter.Any())
        {
            assetFilter = null;
        }

        // Without a start date, the caller's end date is replaced. Example at 10 June: minus 10
        // days gives 31 May, AddMonths(1) clamps to 30 June, and the end becomes 14 July, then 15
        // July after the day added below; the current time of day is kept. A start date with no
        // end date leaves the end null.
        if (!startDate.HasValue)
        {
            startDate = DateTime.Now.AddDays(-DateTime.Now.Day);
            startDate = startDate.Value.AddMonths(1);
            endDate = startDate.Value.AddDays(7 * 2);
        }
        if (endDate != null)
        {
            endDate = ((DateTime)endDate).AddDays(1); //goes from 0am on one date to 24am next date, which is actually 12am the following day.
        }
        var data = await apiContext.Issues.GetAllReservations(Request, startDate,endDate, assetFilter);

        // Assets shared by several reservations appear once, keyed by AssetId.
        var requestResult = data.Content.SelectMany(x => x.ReservedAssets).DistinctBy(x => x.AssetId).ToList();
        // With nothing reserved, a single placeholder row named "-" is added, so the list returned
        // here is never empty.
        if(!requestResult.Any())
        {
            requestResult.Add(new ReservedAssetDto()
            {
                AssetId = Guid.Empty,
                Name = "-",

            });
        }
        // The result is built by hand, and Total is the count of this whole distinct list.
        DataSourceResult result = new DataSourceResult()
        {
            Data = requestResult,
            Total = requestResult.Count,
        };

        return Json(result);
    }


    [HttpPost]
    [MarkedAsNotSecured("This action is not secured.", SecurityRisk.Medium)]
    public async Task<IActionResult> Conflictis(IssueFormVM model)
    {
        // FirstOrDefault leaves a variable null when the form lacks that attribute, and the
        // null-conditional reads below then yield null, or false for AllDay.
        var allDay = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAllDayReservation);
        var reservationDate = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReservationDate);
        var reservationDateStart = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReservationFrom);
        var reservationDateEnd = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueReservationTo);
        var assets = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueAssets);
        var items = model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.IssueConfigurationItems);


        GetReservationConflictListQuery q = new GetReservationConflictListQuery()
        {
            AllDay = allDay?.BitValue ?? false,
            Date = reservationDate?.DateTimeValue,
            StartDate = reservationDateStart?.DateTimeValue,
            EndDate = reservationDateEnd?.DateTimeValue,

            Assets = assets?.IdValueList,
            ConfigurationItems = items?.IdValueList,
        };

        // The API is called only when assets or configuration items are given and the time is set
        // either as an all-day date or as both start and end. For example, AllDay false with only
        // Date set falls through to the empty list.
        if(q.Assets!=null||q.ConfigurationItems!=null)
        {
            if((q.AllDay&&q.Date!=null)||(q.StartDate!=null&&q.EndDate!=null))
            {
                //valid query;


                var conflicts = await apiContext.Issues.GetReservationConflicts(Request, q);
                // The issue being edited is removed from the results so it does not count as
                // conflicting with itself.
                var cc = conflicts.Content.Where(x => x.Id != model.IssueId).ToList();
                return JsonSucced(cc.ToList());
            }
        }



        return JsonSucced(new List<ReservationDto>());
    }
}
