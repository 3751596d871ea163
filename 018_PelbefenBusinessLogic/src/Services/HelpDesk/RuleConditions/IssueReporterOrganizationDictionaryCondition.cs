/*
 * Decides whether an issue's reporter organization has, for one configured attribute, any value
 * from a configured list, under the IN or NOT IN operator. The attribute's data type, fetched
 * through the repository, chooses between comparing dictionary value ids and comparing strings.
 * Each branch gathers the organization's values in one of two ways. They come from the issue
 * object in memory when its Id equals Guid.Empty, and otherwise through the issue and organization
 * repositories. The branch then tests the configured list against those values.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions
{
    public class IssueReporterOrganizationDictionaryCondition : IssueCondition, ISubjectCondition
    {
        /// <summary>
        /// Right-hand operand: entries are compared as text in the String branch and parsed into
        /// Guids in the dictionary branch.
        /// </summary>
        public List<string> values { get; private set; }
        /// <summary>
        /// Attribute whose values on the reporter organization are tested; when it is null, every
        /// check returns false.
        /// </summary>
        private Guid? leftOperandAttributeId;
        private readonly DAOContext context;

        public IssueReporterOrganizationDictionaryCondition(Issue issue, DictionaryConditionParams _params, DAOContext context) 
            : base(issue, _params.Operator, _params.LeftOperandValue)
        {
            this.values = _params.DictionaryValues;
            this.leftOperandAttributeId = _params.LeftOperandAttriuteId;
            this.context = context;
        }

        /// <summary>
        /// Blocks the calling thread until the asynchronous check finishes and returns its result.
        /// </summary>
        public bool CheckCondition() => CheckConditionAsync().GetAwaiter().GetResult();

        public async Task<bool> CheckConditionAsync()
        {
            if (!leftOperandAttributeId.HasValue)
                return false;
            
            // Only DictionaryValue and String attributes are evaluated; any other data type
            // reaches the final return false.
            var type = await context.AttributeDefinitionDAORepository.GetAttributeDataType(leftOperandAttributeId.Value);
            if (type == AttributeDataType.DictionaryValue)
            {
                List<Guid?>? dictionaryValueIds = null;
                // With an Id equal to Guid.Empty the values come from the ReporterOrganization
                // already loaded on the issue; a null organization or attribute list leaves the
                // list null.
                if (issue.Id == Guid.Empty)
                {
                    dictionaryValueIds = issue.ReporterOrganization?.AttributeValues
                        ?.Where(x => x.AttributeId == leftOperandAttributeId!.Value && x.DictionaryValueId.HasValue)
                        .Select(x => x.DictionaryValueId).ToList();
                }
                else
                {
                    var reporterOrgId = await context.IssueRepository.GetIssueReporterOrganizationId(issue.Id);
                    if (reporterOrgId.HasValue)
                        dictionaryValueIds = await context.OrganizationsRepository
                            .GetOrganizationCustomDictionaryIdsAttributeValue(reporterOrgId.Value, leftOperandAttributeId.Value);
                }

                // If the organization has no values, both IN and NOT IN return false, so NOT IN
                // does not hold for an organization lacking the attribute.
                if (dictionaryValueIds == null || dictionaryValueIds.Count == 0)
                    return false;

                // Parsing is deferred until Any runs; an entry that is not a Guid string makes the
                // Guid constructor throw a FormatException.
                var lookups = values.Select(v => new Guid(v));
                // Example: values {A, B} and organization ids {B} give IN true and NOT IN false;
                // any other operator returns false.
                if (_operator == "IN")
                    return lookups.Any(x => dictionaryValueIds.Contains(x));
                if (_operator == "NOT IN")
                    return !lookups.Any(x => dictionaryValueIds.Contains(x));
            }
            else if (type == AttributeDataType.String)
            {
                List<string>? stringValues = null;
                if (issue.Id == Guid.Empty)
                {
                    stringValues = issue.ReporterOrganization?.AttributeValues
                        ?.Where(x => x.AttributeId == leftOperandAttributeId!.Value
                            && !string.IsNullOrEmpty(x.StringValue))
                        .Select(x => x.StringValue!).ToList();
                }
                else
                {
                    var reporterOrgId = await context.IssueRepository.GetIssueReporterOrganizationId(issue.Id);
                    if (reporterOrgId.HasValue)
                        stringValues = await context.OrganizationsRepository
                            .GetOrganizationCustomStringListAttributeValue(reporterOrgId.Value, leftOperandAttributeId.Value);
                }

                if (stringValues == null || stringValues.Count == 0)
                    return false;

                // Contains on a string list compares exactly, so matching is case-sensitive.
                if (_operator == "IN")
                    return values.Any(x => stringValues.Contains(x));
                if (_operator == "NOT IN")
                    return !values.Any(x => stringValues.Contains(x));
            }

            return false;
        }

        public override IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> GetDataQueryOnTrue(IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> q)
        {
            throw new NotImplementedException();
        }

        public override IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> GetDataQueryOnFalse(IQueryable<Pelbefen.DataAccess.Entities.Models.IssueEF> q)
        {
            throw new NotImplementedException();
        }

    }
}
