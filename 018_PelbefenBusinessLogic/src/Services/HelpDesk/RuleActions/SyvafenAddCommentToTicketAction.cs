/*
 * Gathers an issue and its related records through the AsNoTracking repository methods and turns
 * them into one request string. GetRequestBody loads the issue, its comments, the reporter's
 * person record, the reporter's first organization link and first contact, the issue priority, and
 * the value the issue holds in the SyvafenIssueType system dictionary. It then fills each envelope
 * field from those records or with a question mark. The base class calls GetRequestBody when
 * queueing and later sends the stored text, so the envelope reflects the issue at queueing time.
 */
using Hangfire;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System;
using System.Linq;
using System.Security;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Builds the SOAP request that pushes a ticket's current state, including every comment, to
    /// the external service-management system; sending and queueing come from SyvafenBaseAction.
    /// </summary>
    public class SyvafenAddCommentToTicketAction : SyvafenBaseAction
    {
        /// <summary>
        /// The base constructor already stores _params and copies IsQueuable from it, so this
        /// assignment sets the same reference again.
        /// </summary>
        public SyvafenAddCommentToTicketAction(Guid issueId, SyvafenActionParams _params, DAOContext context, Guid ruleActionId, Guid? ruleId) : base(issueId, _params, context, ruleActionId, ruleId)
        {
            this._params = _params;
        }

        public async override Task<string> GetRequestBody()
        {
            // Only the first record of the result is used. The code below dereferences issue
            // directly, so the issue must exist for the body to be built.
            var issueResult = await context.IssueRepository.GetAsNoTrackingAsync(issueId);
            var issue = issueResult.Data.FirstOrDefault();

            // The comments, in the order the repository returns them, become the
            // WorkActivityDescription array further down.
            var issueComments = (await context.IssueCommentRepository.GetAllForIssueAsNoTrackingAsync(issueId)).Data;

            // These three stay null when the issue has no reporter. Every template field built
            // from them then falls back to a question mark.
            Person? reporter = null;
            OrganizationPerson? reporterOrg = null;
            Contact? reporterContact = null;
            if (issue.ReporterId != null)
            {
                reporter = (await context.PersonDAORepository.GetAsNoTrackingAsync(issue.ReporterId.Value)).Data.FirstOrDefault();
                // Only the first organization link and the first contact of the person are used. A
                // person with several gets whichever one the repository returns first.
                reporterOrg = (await context.OrganizationPersonRepository.GetAllForPersonAsNoTrackingAsync(issue.ReporterId.Value)).Data.FirstOrDefault();
                reporterContact = (await context.ContactRepository.GetAllForPersonAsNoTrackingAsync(issue.ReporterId.Value)).Data.FirstOrDefault();
            }

            // With no priority on the issue, PriorityName and PriorityId are both sent as a
            // question mark.
            IssuePriority? issuePriority = null;
            if (issue.IssuePriorityId != null)
            {
                issuePriority = (await context.IssuePriorityRepository.GetAsNoTrackingAsync(issue.IssuePriorityId.Value)).Data.FirstOrDefault();
            }

            // The lookup takes three steps: the dictionary id by system code, then the value id
            // the issue holds for that dictionary, then the value record itself. If any step
            // yields null, AffectedItem, AffectedItemId, TypeName and TypeId fall back to a
            // question mark.
            Guid? syvafenIssueTypeAttributeValueId = null;
            DictionaryValue? syvafenIssueTypeAttributeValue = null;
            var dicId = await context.DictionaryDefinitionRepository.GetDictionaryIdBySystemCode(SystemDictionaryCode.SyvafenIssueType);
            if (dicId != null)
            {
                // Runs only when the system dictionary exists. Otherwise the value id stays null
                // and the next block is skipped.
                var dicValueIdData = await context.IssueRepository.GetIssueDictionaryAttributeValueId(issueId, dicId.Value);
                syvafenIssueTypeAttributeValueId = dicValueIdData;
            }
            if (syvafenIssueTypeAttributeValueId != null)
            {
                var dictValueData = await context.DictionaryValueRepository.GetAsNoTrackingAsync(syvafenIssueTypeAttributeValueId.Value);
                syvafenIssueTypeAttributeValue = dictValueData.Data.FirstOrDefault();
            }

            // The envelope is built by concatenation. Each optional source uses a ternary that
            // emits the same element with a question mark when the source is null, and
            // ReplaceEmptyStringToQuestionMark covers sources that exist but hold empty text. For
            // example, a reporter with an empty first name yields '?' in ContactNameFirstName.
            // Text values pass through EscapeXml, so characters such as & or < become entities.
            // The department, language and several flags are fixed values.
            var requestBody = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ns=\"http://schemas.hp.com/SM/7\" xmlns:com=\"http://schemas.hp.com/SM/7/Common\" xmlns:xmime =\"http://www.w3.org/2005/05/xmlmime\">" +
            "  <soapenv:Header/>" +
            "  <soapenv:Body>" +
            "       <ns:CreateZEW210163Request attachmentInfo=\"?\" attachmentData=\"?\" ignoreEmptyElements=\"true\" updateconstraint=\"-1\">" +
            "          <ns:model query=\"?\">" +
            "          <ns:keys query=\"?\" updatecounter=\"?\">" +
            "             <ns:id type=\"String\" mandatory=\"?\" readonly=\"?\"></ns:id>" +
            "          </ns:keys>" +
            "               <ns:instance query=\"?\" uniquequery=\"?\" recordid=\"?\" updatecounter=\"?\">" +
            $"                  <ns:IdInput type=\"String\" mandatory=\"?\" readonly=\"?\">{issue.Id}</ns:IdInput>" +
            $"                  <ns:TaskOpenTime type=\"DateTime\" mandatory=\"?\" readonly=\"?\">{DateTimeToString(issue.CreatedDate.Value)}</ns:TaskOpenTime>" +
            $"                  <ns:WorkTaskUpdate type=\"Boolean\" mandatory=\"?\" readonly=\"?\">true</ns:WorkTaskUpdate>" +
            "                  <ns:WorkComplaint type=\"Boolean\" mandatory=\"?\" readonly=\"?\">false</ns:WorkComplaint>" +
            "                  <ns:WorkComplaintId type=\"String\" mandatory=\"?\" readonly=\"?\"></ns:WorkComplaintId>" +
            "                  <ns:contact type=\"Structure\">" +
            $"                          <ns:ContactNameId type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ConcatenateContactForId(reporter, reporterOrg))}</ns:ContactNameId>" +
            ((reporter != null) ? $"                      <ns:ContactNameFirstName type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(reporter.FirstName))}</ns:ContactNameFirstName>" : "                      <ns:ContactNameFirstName type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameFirstName>") +
            ((reporter != null) ? $"                      <ns:ContactNameLastName type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(reporter.LastName))}</ns:ContactNameLastName>" : "                      <ns:ContactNameLastName type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameLastName>") +
            ((reporterOrg != null) ? $"                      <ns:ContactNameDepartment type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(reporterOrg.Department))}</ns:ContactNameDepartment>" : "                      <ns:ContactNameDepartment type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameDepartment>") +
            ((reporterContact != null) ? $"                      <ns:ContactNameTelephone type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(reporterContact.StationaryPhone))}</ns:ContactNameTelephone>" : "                      <ns:ContactNameTelephone type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameTelephone>") +
            ((reporterContact != null) ? $"                      <ns:ContactNameMobile type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(reporterContact.MobilePhone))}</ns:ContactNameMobile>" : "                      <ns:ContactNameMobile type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameMobile>") +
            ((reporterContact != null) ? $"                      <ns:ContactNameEmail type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(reporterContact.EmailAddress))}</ns:ContactNameEmail>" : "                      <ns:ContactNameEmail type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameEmail>") +
            "                      <ns:ContactNameMpk type=\"String\" mandatory=\"?\" readonly=\"?\">-</ns:ContactNameMpk>" +
            "                          <ns:ContactNameLanguage type=\"String\" mandatory=\"?\" readonly=\"?\">pl</ns:ContactNameLanguage>" +
            "                  </ns:contact>" +
            ((syvafenIssueTypeAttributeValue != null) ? $"                  <ns:AffectedItem type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(syvafenIssueTypeAttributeValue.ExternalName ?? ""))}</ns:AffectedItem>" : "                  <ns:AffectedItem type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:AffectedItem>") +
            ((syvafenIssueTypeAttributeValue != null) ? $"                  <ns:AffectedItemId type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(syvafenIssueTypeAttributeValue.ExternalKey ?? ""))}</ns:AffectedItemId>" : "                  <ns:AffectedItemId type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:AffectedItemId>") +
            ((issue.DueDate != null) ? $"              <ns:ExpectedResolutionTime type=\"DateTime\" mandatory=\"?\" readonly=\"?\">{DateTimeToString(issue.DueDate.Value)}</ns:ExpectedResolutionTime>" : $"              <ns:ExpectedResolutionTime type=\"DateTime\" mandatory=\"?\" readonly=\"?\">{DateTimeToString(DateTime.Now)}</ns:ExpectedResolutionTime>") +
            $"                  <ns:BriefDescription type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(issue.Subject + " " + issue.Number))}</ns:BriefDescription>" +
            "                  <ns:Description type=\"Array\">" +
            $"                      <ns:Description type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(issue.DescriptionPlainText))}</ns:Description>" +
            "                  </ns:Description>" +
            $"                   <ns:RefNumber type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(issue.ExternalKeyTemporary)}</ns:RefNumber>" +
            "                  <ns:WorkActivity type=\"Boolean\" mandatory=\"?\" readonly=\"?\">false</ns:WorkActivity>" +
            "                  <ns:WorkActivityDescription type=\"Array\">";
            // Each comment becomes its own String element inside the array. With no comments the
            // array element is closed empty. Content is escaped but not replaced with a question
            // mark, so a null comment body gives an empty element.
            foreach (var comment in issueComments)
            {
                requestBody = requestBody + $"                   <ns:WorkActivityDescription type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(comment.Content)}</ns:WorkActivityDescription>";
            }
            // Closes the comment array and appends the priority and type fields with the same
            // null-to-question-mark pattern. TypeName uses the dictionary value's Value, while
            // TypeId uses its own Id, which is not escaped.
            requestBody = requestBody +
            "                  </ns:WorkActivityDescription>" +
            ((issuePriority != null) ? $"              <ns:PriorityName type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(issuePriority.ExternalName ?? ""))}</ns:PriorityName>" : "              <ns:PriorityName type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:PriorityName>") +
            ((issuePriority != null) ? $"              <ns:PriorityId type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(issuePriority.ExternalKey ?? ""))}</ns:PriorityId>" : "              <ns:PriorityId type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:PriorityId>") +
            ((syvafenIssueTypeAttributeValue != null) ? $"              <ns:TypeName type=\"String\" mandatory=\"?\" readonly=\"?\">{EscapeXml(ReplaceEmptyStringToQuestionMark(syvafenIssueTypeAttributeValue.Value ?? ""))}</ns:TypeName>" : "              <ns:TypeName type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:TypeName>") +
            ((syvafenIssueTypeAttributeValue != null) ? $"              <ns:TypeId type=\"String\" mandatory=\"?\" readonly=\"?\">{ReplaceEmptyStringToQuestionMark(syvafenIssueTypeAttributeValue.Id.ToString() ?? "")}</ns:TypeId>" : "              <ns:TypeId type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:TypeId>") +
            "                  <ns:WorkTaskNew type=\"Boolean\" mandatory=\"?\" readonly=\"?\">false</ns:WorkTaskNew>" +
            "                  <ns:CodeStride type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:CodeStride>" +
            "              </ns:instance>" +
            "          </ns:model>" +
            "      </ns:CreateZEW210163Request>" +
            "  </soapenv:Body>" +
            "</soapenv:Envelope>";
            // The string is returned as built, with the indentation spaces between elements kept.
            return requestBody;
        }

        /// <summary>
        /// Returns null for null input, and interpolating that null writes nothing between the
        /// tags. Otherwise SecurityElement.Escape replaces &lt;, &gt;, &amp;, " and ' with their
        /// XML entities.
        /// </summary>
        private static string EscapeXml(string v)
        {
            return v == null ? null : SecurityElement.Escape(v);
        }
    }
}
