using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Microsoft.EntityFrameworkCore;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Shared;
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Domain.Entities.Common;
using System.Linq.Expressions;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using LinqKit;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.HelpDdesk.Issue, IssueEF>
    {
        /// <summary>
        /// Returns the timer values of the open entry for a start-action SLA, the one whose
        /// StopDate is null; null when none is open.
        /// </summary>
        public async Task<IssueSLA?> GetIssueSLAStartDateAsync(Guid issueId)
        {
            var slaEntry = await _context.IssueSLA
                .Where(x => x.IssueId == issueId && x.SLADefinition.SLAAction == IssueSLAActionEF.Start && x.StopDate == null)
                .Select(x => new IssueSLA
                {
                    ElapsedTimeInSeconds = x.ElapsedTimeInSeconds,
                    DurationInSeconds = x.DurationInSeconds
                })
                .FirstOrDefaultAsync();

            return slaEntry;
        }
        /// <summary>
        /// Same as the start lookup but for the open end-action SLA entry.
        /// </summary>
        public async Task<IssueSLA?> GetIssueSLAStopDateAsync(Guid issueId)
        {
            var slaEntry = await _context.IssueSLA
                .Where(x => x.IssueId == issueId && x.SLADefinition.SLAAction == IssueSLAActionEF.End && x.StopDate == null)
                .Select(x => new IssueSLA
                {
                    ElapsedTimeInSeconds = x.ElapsedTimeInSeconds,
                    DurationInSeconds = x.DurationInSeconds
                })
                .FirstOrDefaultAsync();

            return slaEntry;
        }

        /// <summary>
        /// A null target yields an empty list, so the widget pads only with the unknown-value
        /// option.
        /// </summary>
        public async Task<List<AttributeDisplayValueDto>> GetFieldAttributeDefinitionDisplayValuesForIssues(Guid? targetId, Guid organizationId)
        {
            if(!targetId.HasValue)
            {
                return new List<AttributeDisplayValueDto>();
            }

            // Values are limited to the given organization and attribute definition, and each
            // becomes a candidate zero-count entry.
            var fieldAttributeValuesQuery = this.CreateContext()
                .FieldAttributeValuesView
                .Where(x => x.OrganizationId == organizationId)
                .Where(x => x.FieldAttributeDefinitionId == targetId)
                .Select(fft => new AttributeDisplayValueDto
                {
                    Value = fft.Value,
                    DisplayValue = fft.DisplayValue
                });

            return await fieldAttributeValuesQuery.ToListAsync();
        }
        }
    }
