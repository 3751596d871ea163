/*
 * Builds the XML text of a SOAP update request that describes one issue. GetRequestBody first
 * gathers data through the shared DAOContext: the issue and its comments, the reporter with their
 * first organization membership and contact record, the first assignee, the priority, and the
 * issue's value in the dictionary found by SystemDictionaryCode.SyvafenIssueType. It then appends
 * a fixed sequence of elements to one string. Where an optional piece is missing it writes ?
 * placeholders, and it passes free text through SecurityElement.Escape.
 */
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System.Security;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
    /// <summary>
    /// Builds the SOAP update message for the external service desk; sending and the rest of the
    /// action flow come from SyvafenBaseAction.
    /// </summary>
    public class SyvafenUpdateTicketAction : SyvafenBaseAction
    {
        public SyvafenUpdateTicketAction(Guid issueId, SyvafenActionParams _params, DataAccess.Core.Context.DAOContext context, Guid ruleActionId, Guid? ruleId) : base(issueId, _params, context, ruleActionId, ruleId)
        {
            this._params = _params;
        }

        /// <summary>
        /// Builds the body from the stored data on every call, so it reflects the issue as it is
        /// when the request is prepared. The issue must exist and have CreatedDate set, because
        /// both are dereferenced without a check.
        /// </summary>
        public override async Task<string> GetRequestBody()
        {
            var issue = (await context.IssueRepository.GetAsNoTrackingAsync(issueId)).Data.FirstOrDefault();
            // All comments of the issue are loaded here; each one becomes a
            // WorkActivityDescription entry further down.
            var issueComments = (await context.IssueCommentRepository.GetAllForIssueAsNoTrackingAsync(issueId)).Data;
            Person reporter = null;
            OrganizationPerson reporterOrg = null;
            Contact reporterContact = null;
            // Without a reporter, the person, organization link and contact all stay null, and
            // their elements are written as placeholders.
            if (issue.ReporterId != null)
            {
                reporter = (await context.PersonDAORepository.GetAsNoTrackingAsync(issue.ReporterId.Value)).Data.FirstOrDefault();
                // When a person has several organization memberships or contact records, only the
                // first of each is used.
                reporterOrg = (await context.OrganizationPersonRepository.GetAllForPersonAsNoTrackingAsync(issue.ReporterId.Value)).Data.FirstOrDefault();
                reporterContact = (await context.ContactRepository.GetAllForPersonAsNoTrackingAsync(issue.ReporterId.Value)).Data.FirstOrDefault();
            }
            Person assignee = null;
            // Only the first assignee is sent; an issue with no assignee gets ? in both assignee
            // elements.
            var assigneeId = await context.IssueRepository.GetIssueFirstAssigneePersonId(issueId);
            if (assigneeId.HasValue)
                assignee = (await context.PersonDAORepository.GetAsync(assigneeId.Value)).Data.FirstOrDefault();

            IssuePriority issuePriority = null;
            if (issue.IssuePriorityId != null)
                issuePriority = (await context.IssuePriorityRepository.GetAsNoTrackingAsync(issue.IssuePriorityId.Value)).Data.FirstOrDefault();

            var syvafenIssueTypeAttributeValueId = default(Guid?);
            DictionaryValue syvafenIssueTypeAttributeValue = null;
            // The issue type is resolved in three steps: find the dictionary by its system code,
            // read the issue's value id for that dictionary, then load the value itself. If any
            // step finds nothing, the value stays null.
            var syvafenIssueTypeAttributeId = await context.DictionaryDefinitionRepository.GetDictionaryIdBySystemCode(SystemDictionaryCode.SyvafenIssueType);
            if (syvafenIssueTypeAttributeId.HasValue)
            {
                syvafenIssueTypeAttributeValueId = await context.IssueRepository.GetIssueDictionaryAttributeValueId(issueId, syvafenIssueTypeAttributeId.Value);
            }
            if (syvafenIssueTypeAttributeValueId.HasValue)
            {
                syvafenIssueTypeAttributeValue = (await context.DictionaryValueRepository.GetAsNoTrackingAsync(syvafenIssueTypeAttributeValueId.Value)).Data.FirstOrDefault();
            }

            // The envelope is assembled by appending literals in a fixed order. The leading spaces
            // in each literal become part of the body, and changing the order or an element name
            // changes the message sent.
            string requestBody = "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:ns=\"http://schemas.hp.com/SM/7\" xmlns:com=\"http://schemas.hp.com/SM/7/Common\" xmlns:xmime =\"http://www.w3.org/2005/05/xmlmime\">";
            requestBody += "  <soapenv:Header/>";
            requestBody += "  <soapenv:Body>";
            requestBody += "       <ns:CreateZEW210163Request attachmentInfo=\"?\" attachmentData=\"?\" ignoreEmptyElements=\"true\" updateconstraint=\"-1\">";
            requestBody += "          <ns:model query=\"?\">";
            requestBody += "          <ns:keys query=\"?\" updatecounter=\"?\">";
            // The key id is always sent empty; the issue's own id goes into IdInput instead.
            requestBody += "             <ns:id type=\"String\" mandatory=\"?\" readonly=\"?\"></ns:id>";
            requestBody += "          </ns:keys>";
            requestBody += "               <ns:instance query=\"?\" uniquequery=\"?\" recordid=\"?\" updatecounter=\"?\">";
            requestBody += $"                  <ns:IdInput type=\"String\" mandatory=\"?\" readonly=\"?\">{issue.Id}</ns:IdInput>";
            // CreatedDate.Value throws when the issue has no creation date; formatting comes from
            // DateTimeToString, which is not defined in this class.
            requestBody += $"                  <ns:TaskOpenTime type=\"DateTime\" mandatory=\"?\" readonly=\"?\">{DateTimeToString(issue.CreatedDate.Value)}</ns:TaskOpenTime>";
            // Update messages always carry WorkTaskUpdate true, and further down WorkActivity true
            // and WorkTaskNew false.
            requestBody += "                  <ns:WorkTaskUpdate type=\"Boolean\" mandatory=\"?\" readonly=\"?\">true</ns:WorkTaskUpdate>";
            requestBody += "                  <ns:WorkComplaint type=\"Boolean\" mandatory=\"?\" readonly=\"?\">false</ns:WorkComplaint>";
            requestBody += "                  <ns:WorkComplaintId type=\"String\" mandatory=\"?\" readonly=\"?\"></ns:WorkComplaintId>";
            requestBody += "                  <ns:contact type=\"Structure\">";
            // ConcatenateContactForId gets reporter and reporterOrg even when either is null, and
            // its result is escaped before insertion.
            requestBody += $"                          <ns:ContactNameId type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ConcatenateContactForId(reporter, reporterOrg))}</ns:ContactNameId>";
            // The names, department and phone/e-mail blocks are each chosen independently, so a
            // reporter with no contact record still sends real names with ? for phone and e-mail.
            if (reporter != null)
            {
                // SecurityElement.Escape replaces <, >, &, quote and apostrophe with XML entities,
                // so free text cannot break the element structure.
                requestBody += $"                      <ns:ContactNameFirstName type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(reporter.FirstName))}</ns:ContactNameFirstName>";
                requestBody += $"                      <ns:ContactNameLastName type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(reporter.LastName))}</ns:ContactNameLastName>";
            }
            else
            {
                requestBody += $"                      <ns:ContactNameFirstName type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameFirstName>";
                requestBody += $"                      <ns:ContactNameLastName type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameLastName>";
            }
            if (reporterOrg != null)
            {
                requestBody += $"                      <ns:ContactNameDepartment type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(reporterOrg.Department))}</ns:ContactNameDepartment>";
            }
            else
            {
                requestBody += $"                      <ns:ContactNameDepartment type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameDepartment>";
            }
            if (reporterContact != null)
            {
                requestBody += $"                      <ns:ContactNameTelephone type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(reporterContact.StationaryPhone))}</ns:ContactNameTelephone>";
                requestBody += $"                      <ns:ContactNameMobile type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(reporterContact.MobilePhone))}</ns:ContactNameMobile>";
                requestBody += $"                      <ns:ContactNameEmail type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(reporterContact.EmailAddress))}</ns:ContactNameEmail>";
                // ContactNameMpk is the fixed - in both branches, unlike the other contact fields.
                requestBody += $"                      <ns:ContactNameMpk type=\"String\" mandatory=\"?\" readonly=\"?\">-</ns:ContactNameMpk>";
            }
            else
            {
                requestBody += $"                      <ns:ContactNameTelephone type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameTelephone>";
                requestBody += $"                      <ns:ContactNameMobile type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameMobile>";
                requestBody += $"                      <ns:ContactNameEmail type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:ContactNameEmail>";
                requestBody += $"                      <ns:ContactNameMpk type=\"String\" mandatory=\"?\" readonly=\"?\">-</ns:ContactNameMpk>";
            }

            // The contact language is the fixed pl for every request.
            requestBody += "                          <ns:ContactNameLanguage type=\"String\" mandatory=\"?\" readonly=\"?\">pl</ns:ContactNameLanguage>";
            requestBody += "                  </ns:contact>";
            // The same dictionary value feeds AffectedItem here, from its external name and key,
            // and TypeName and TypeId further down, from its value and id.
            if (syvafenIssueTypeAttributeValue != null)
            {
                // The ?? "" turns a null external name or key into an empty string before the
                // placeholder helper runs.
                requestBody += $"                  <ns:AffectedItem type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(syvafenIssueTypeAttributeValue.ExternalName ?? ""))}</ns:AffectedItem>";
                requestBody += $"                  <ns:AffectedItemId type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(syvafenIssueTypeAttributeValue.ExternalKey ?? ""))}</ns:AffectedItemId>";
            }
            else
            {
                requestBody += $"                  <ns:AffectedItem type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:AffectedItem>";
                requestBody += $"                  <ns:AffectedItemId type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:AffectedItemId>";
            }

            // ExpectedResolutionTime is never a placeholder: without a due date, the current local
            // time is sent.
            if (issue.DueDate != null)
            {
                requestBody += $"              <ns:ExpectedResolutionTime type=\"DateTime\" mandatory=\"?\" readonly=\"?\">{DateTimeToString(issue.DueDate.Value)}</ns:ExpectedResolutionTime>";
            }
            else
            {
                requestBody += $"              <ns:ExpectedResolutionTime type=\"DateTime\" mandatory=\"?\" readonly=\"?\">{DateTimeToString(DateTime.Now)}</ns:ExpectedResolutionTime>";
            }

            // Subject and number are joined with a space; for example, subject Printer and number
            // 42 give Printer 42.
            requestBody += $"                  <ns:BriefDescription type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(issue.Subject + " " + issue.Number))}</ns:BriefDescription>";
            requestBody += "                  <ns:Description type=\"Array\">";
            // The description is sent as a one-item array holding the plain-text version of the
            // issue description.
            requestBody += $"                      <ns:Description type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(issue.DescriptionPlainText))}</ns:Description>";
            requestBody += "                  </ns:Description>";
            // ExternalKey is escaped without the placeholder helper. SecurityElement.Escape
            // returns null for null input, so an issue with no external key produces an empty
            // RefNumber.
            requestBody += $"                   <ns:RefNumber type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(issue.ExternalKey)}</ns:RefNumber>";
            requestBody += "                  <ns:WorkActivity type=\"Boolean\" mandatory=\"?\" readonly=\"?\">true</ns:WorkActivity>";
            requestBody += "                  <ns:WorkActivityDescription type=\"Array\">";
            // Comments appear in the order the repository returns them; with no comments, the
            // array element is written empty.
            foreach (var issueComment in issueComments)
            {
                // Comment content is escaped but does not go through the placeholder helper, so an
                // empty comment gives an empty entry.
                requestBody += $"                   <ns:WorkActivityDescription type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(issueComment.Content)}</ns:WorkActivityDescription>";
            }
            requestBody += "                  </ns:WorkActivityDescription>";
            // The priority's external name and key are sent, each falling back through ?? "" and
            // the placeholder helper.
            if (issuePriority != null)
            {
                requestBody += $"              <ns:PriorityName type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(issuePriority.ExternalName ?? ""))}</ns:PriorityName>";
                requestBody += $"              <ns:PriorityId type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(issuePriority.ExternalKey ?? ""))}</ns:PriorityId>";
            }
            else
            {
                requestBody += $"              <ns:PriorityName type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:PriorityName>";
                requestBody += $"              <ns:PriorityId type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:PriorityId>";
            }
            if (syvafenIssueTypeAttributeValue != null)
            {
                requestBody += $"              <ns:TypeName type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(syvafenIssueTypeAttributeValue.Value ?? ""))}</ns:TypeName>";
                // TypeId is the dictionary value's own Guid, which contains only hex digits and
                // hyphens, so it is inserted without escaping.
                requestBody += $"              <ns:TypeId type=\"String\" mandatory=\"?\" readonly=\"?\">{ReplaceEmptyStringToQuestionMark(syvafenIssueTypeAttributeValue.Id.ToString() ?? "")}</ns:TypeId>";
            }
            else
            {
                requestBody += $"              <ns:TypeName type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:TypeName>";
                requestBody += $"              <ns:TypeId type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:TypeId>";
            }
            // The assignee's external key and name are sent, with the same ?? "" and placeholder
            // handling as the priority.
            if (assignee != null)
            {
                requestBody += $"              <ns:AssigneeId type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(assignee.ExternalKey ?? ""))}</ns:AssigneeId>";
                requestBody += $"              <ns:AssgneeName type=\"String\" mandatory=\"?\" readonly=\"?\">{SecurityElement.Escape(ReplaceEmptyStringToQuestionMark(assignee.ExternalName ?? ""))}</ns:AssgneeName>";
            }
            else
            {
                requestBody += $"              <ns:AssigneeId type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:AssigneeId>";
                requestBody += $"              <ns:AssgneeName type=\"String\" mandatory=\"?\" readonly=\"?\">?</ns:AssgneeName>";
            }
            requestBody += "                  <ns:WorkTaskNew type=\"Boolean\" mandatory=\"?\" readonly=\"?\">false</ns:WorkTaskNew>";
            requestBody += "                  <ns:CodeStride type=\"String\" mandatory=\"?\" readonly=\"?\">001</ns:CodeStride>";
            requestBody += "              </ns:instance>";
            requestBody += "          </ns:model>";
            requestBody += "      </ns:CreateZEW210163Request>";
            requestBody += "  </soapenv:Body>";
            requestBody += "</soapenv:Envelope>";
            return requestBody;
        }
    }
}
