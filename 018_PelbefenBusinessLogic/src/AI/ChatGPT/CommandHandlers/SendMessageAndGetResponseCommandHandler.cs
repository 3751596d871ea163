/*
 * Answers a single prompt through a language-model service that is built fresh for each request.
 * The service is configured from four values read through the DAOContext: API key, provider, model
 * and endpoint. The prompt is converted with HtmlHelper.ConvertToPlainText and sent with the fixed
 * value 0.5f. An exception thrown while sending is logged and its message is returned as the
 * response text rather than rethrown.
 */
namespace Pelbefen.BusinessLogic.AI.ChatGPT.CommandHandlers
{
    using MediatR;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Logging;
    using Pelbefen.BusinessLogic.Services.AI;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Shared.AI;
    using Pelbefen.Utilities.Others;
    using Pelbefen.Web.DTO.AI.ChatGPT.Queries;

    public class SendMessageAndGetResponseCommandHandler : IRequestHandler<SendMessageAndGetResponseCommand, SendMessageAndGetResponseCommandResult>
    {
        private readonly DAOContext context;
        private readonly IServiceProvider serviceProvider;
        private readonly ILogger<SendMessageAndGetResponseCommandHandler> logger;

        public SendMessageAndGetResponseCommandHandler(DAOContext context, IServiceProvider serviceProvider)
        {
            this.context = context;
            this.logger = serviceProvider.GetService<ILogger<SendMessageAndGetResponseCommandHandler>>();
            this.serviceProvider = serviceProvider;
        }

        public async Task<SendMessageAndGetResponseCommandResult> Handle(SendMessageAndGetResponseCommand request, CancellationToken cancellationToken)
        {
            _ = new SendMessageAndGetResponseCommandResult();

            // All four values are read before the try block. A failure here, or while building the
            // service below, therefore propagates to the caller instead of becoming a response
            // text.
            string apiKey = await this.context.Configuration.GetValueByKey("ChatGPTApiKey");
            string provider = await this.context.Configuration.GetValueByKey("PelbefenAI_Provider");
            string model = await this.context.Configuration.GetValueByKey("PelbefenAI_Model");
            string endpoint = await this.context.Configuration.GetValueByKey("PelbefenAI_Endpoint");

            // Enum.Parse needs the provider text to match an LLMProvider member name exactly, case
            // included. Otherwise it throws ArgumentException, and a null value throws
            // ArgumentNullException; neither is caught, because this line sits outside the try.
            PelbefenAIService congiguredService = new PelbefenAIService(new LLMFactory(c => { c.APIKey = apiKey; c.Provider = (LLMProvider)Enum.Parse(typeof(LLMProvider), provider); c.Model = model; c.Endpoint = endpoint; }).Build());

            try
            {
                return new SendMessageAndGetResponseCommandResult()
                {
                    Response = await congiguredService.SendMessageAndGetResponse(HtmlHelper.ConvertToPlainText(request.Prompt), 0.5f)
                };
            }
            catch (Exception e)
            {
                // The failure is reported in-band, so the caller gets the exception message in
                // Response, shaped exactly like a model answer.
                this.logger.LogError(e.ToString());
                return new SendMessageAndGetResponseCommandResult() { Response = e.Message };
            }
        }
    }
}
