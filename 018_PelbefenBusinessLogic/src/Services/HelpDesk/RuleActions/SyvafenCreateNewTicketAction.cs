namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Registers the issue as a new ticket in the external service desk: the same SOAP message as
    /// the update, flagged as a new work task instead of an update. The ticket number the reply
    /// carries is kept by SyvafenBaseAction as the issue's temporary external key.
    /// </summary>
    public class SyvafenCreateNewTicketAction : SyvafenUpdateTicketAction
    {
        public SyvafenCreateNewTicketAction(Guid issueId, SyvafenActionParams _params, DataAccess.Core.Context.DAOContext context, Guid ruleActionId, Guid? ruleId) : base(issueId, _params, context, ruleActionId, ruleId)
        {
        }

        public override async Task<string> GetRequestBody()
        {
            var requestBody = await base.GetRequestBody();
            return requestBody
                .Replace("<ns:WorkTaskUpdate type=\"Boolean\" mandatory=\"?\" readonly=\"?\">true</ns:WorkTaskUpdate>",
                         "<ns:WorkTaskUpdate type=\"Boolean\" mandatory=\"?\" readonly=\"?\">false</ns:WorkTaskUpdate>")
                .Replace("<ns:WorkTaskNew type=\"Boolean\" mandatory=\"?\" readonly=\"?\">false</ns:WorkTaskNew>",
                         "<ns:WorkTaskNew type=\"Boolean\" mandatory=\"?\" readonly=\"?\">true</ns:WorkTaskNew>");
        }
    }
}
