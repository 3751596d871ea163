/*
 * Fetches the event definitions for a module and an optional business object, translating those
 * that have a localized string for their code, and returns them mapped to view models.
 */
using Pelbefen.Web.ApiClient;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core;
using Pelbefen.Web.Console.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Controllers
{
    public class EventDefinitionsController : BaseHorizonController
    {
        private IStringLocalizer<EventDefinitionsController> localizer;

        public EventDefinitionsController(ApiContext apiContext, IStringLocalizer<EventDefinitionsController> localizer, NotificationService notificationService, IMapper mapper): base(apiContext, notificationService, mapper) 
        { 
            this.localizer = localizer;
        }

        public async Task<List<EventDefinitionVM>> GetAll(MHModule module, int? businessObject)
        {
            // The module enum is sent to the API as its int value; a null businessObject is passed
            // through.
            var eventDefinitions = await apiContext.EventDefinitions.GetAll((int)module, businessObject);

            foreach (var eventDefinition in eventDefinitions)
            {
                var code = eventDefinition.Code.ToString();
                var translation = localizer[code].Value;
                // IStringLocalizer returns the key itself when no resource exists, so a result
                // equal to the code means no translation, and that definition is left as it is.
                // Empty results are skipped too.
                if (translation != "" && translation != code)
                    eventDefinition.Translate(localizer);
            }

            return mapper.Map<List<EventDefinitionVM>>(eventDefinitions);

        }
    }
}
