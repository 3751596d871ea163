/*
 * Turns the stored filter of a UI view definition into readable text. Handle reads the filter JSON
 * for the given view definition id and deserializes its Filters string. It builds a DataQuery from
 * that string with KendoFilterFactory and hands it to HorizonFilterTranslator, which uses the
 * context and localizer to produce the text. The text is returned as a single-item result.
 */
using DocumentFormat.OpenXml.Bibliography;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Kendos;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Settings.UIViewDefinition.QueryHandlers
{
    /// <summary>
    /// Json.NET fills only the Filters member from the stored JSON, and other members are ignored.
    /// </summary>
    public class UIViewDefinitionFilterItem
    {
        public string Filters { get; set; }
    }

    public class TranslateFilterQueryHandler : IRequestHandler<Web.DTO.Settings.UIViewDefinition.Queries.TranslateFilterQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<SharedResource> localizer;
        private readonly ILogger<TranslateFilterQueryHandler> logger;

        public TranslateFilterQueryHandler(DAOContext context, IStringLocalizer<SharedResource> localizer, ILogger<TranslateFilterQueryHandler> logger)
        {
            this.context = context;
            this.localizer = localizer;
            this.logger = logger;
        }

        public async Task<ICommandResult> Handle(Web.DTO.Settings.UIViewDefinition.Queries.TranslateFilterQuery request, CancellationToken cancellationToken)
        {
            var result = await context.UIViewDataFilter.GetValueByViewDefinitionId(request.Id);
            // The stored value is expected to be a JSON object whose Filters member holds the
            // filter expression in the form KendoFilterFactory parses.
            var filterItem = JsonConvert.DeserializeObject<UIViewDefinitionFilterItem>(result);

            var query = KendoFilterFactory.BuildDataQuery(logger, filterItem.Filters);
            // The context and localizer are passed into the translator, so the text is produced
            // with this request's data context and localizer.
            var textResult = await new HorizonFilterTranslator(context, localizer).Translate(query);
            // The text is wrapped in a one-element DataAccessResult, so callers read it the same
            // way as list results.
            return new CommandResult(new DataAccessResult<TranslatedFilterDto>(new TranslatedFilterDto { Text = textResult }));
        }
    }
}
