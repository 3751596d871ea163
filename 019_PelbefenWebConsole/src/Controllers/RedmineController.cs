/*
 * Exposes Redmine reference lists (projects, trackers and time-entry activities) as controller
 * actions. Each action awaits the matching call on the shared apiContext.Redmine client and
 * returns the list unchanged, with no filtering, mapping or error handling.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.Extensions.Redmine;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Controllers
{
    public class RedmineController : BaseHorizonController
    {
        public RedmineController(ApiContext apiContext, NotificationService notifficationService, AutoMapper.IMapper mapper)
            : base(apiContext, notifficationService, mapper)
        {
        }

        public async Task<List<ProjectRedmineDto>> GetAllProjects()
        {
            
            var projects = await apiContext.Redmine.GetAllProjects();
            return projects;
        }

        public async Task<List<TrackerRedmineDto>> GetAllTrackers()
        {
            var trackers = await apiContext.Redmine.GetAllTrackers();
            return trackers;
        }
        /// <summary>
        /// The action name speaks of activities but calls GetAllTimeEntries, whose result is typed
        /// as TimeEntryActivityRedmineDto items.
        /// </summary>
        public async Task<List<TimeEntryActivityRedmineDto>> GetAllTimeEntryActivies()
        {
            var trackers = await apiContext.Redmine.GetAllTimeEntries();
            return trackers;
        }
    }
}
