/*
 * Gathers the currently active person duties for display. It creates one PersonDutyVM per duty,
 * holding the person's full name and the duty's start and end.
 */
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.PersonDuties;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.PersonDuty;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Localization;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using static Pelbefen.Web.Console.Controllers.HelpdeskConfigurationController;

namespace Pelbefen.Web.Console.Models.HelpDesk
{
    public class HelpDeskPersonDutiesVM
    {

        public List<PersonDutyVM> Duties { get; private set; }

        public HelpDeskPersonDutiesVM(ApiContext context)
        {
            Duties = new List<PersonDutyVM>();
   
            // Waits on the async call through Result inside the constructor. A failure in the call
            // surfaces as an AggregateException.
            var result = context.PersonDuties.GetActivePersonDuties().Result.ToList();

            foreach(var duty in result)
            {
                // duty.Person must be non-null, because its FullName is read for every entry.
                this.Duties.Add(new PersonDutyVM() { 
                    PersonName = duty.Person.FullName,
                    DutyStart = duty.DutyStart,
                    DutyEnd = duty.DutyEnd
                });    
            }

        }
    }
}
