using AutoMapper;
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using System.Data;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// Adds the rule that limits which tickets a user sees to those tied to the user or to the
        /// user's subordinates.
        /// </summary>
        private void ApplyHorizonFilter(DataFilterBuilder<IssueEF> filterBuilder,
            Guid? userId = null,
            List<Guid>? userGroupIds = null,
            List<Guid>? userSubordinates = null)

        {
            // With no user given, the filter uses the person of the current context.
            userId ??= _context.PersonId;

            // A ticket passes if any linked person, type owner, SLA type owner or department
            // manager is one of the user's subordinates or is the user. The clauses are joined by
            // OR, so one match is enough.
            filterBuilder.AddFilterProvider(x => x =>
                userSubordinates!.Contains(x.IncidentType!.PersonId!.Value) ||
                userSubordinates!.Contains(x.ServiceRequestType!.PersonId!.Value) ||
                userSubordinates!.Contains(x.SecurityApplicationType!.PersonId!.Value) ||

                userSubordinates!.Contains(x.SLAIncidentType!.PersonId!.Value) ||
                userSubordinates!.Contains(x.SLAServiceRequestType!.PersonId!.Value) ||
                userSubordinates!.Contains(x.SLASecurityApplicationType!.PersonId!.Value) ||

                userSubordinates!.Contains(x.ContactPerson1!.Id) ||
                userSubordinates!.Contains(x.ContactPerson2!.Id) ||
                userSubordinates!.Contains(x.Department!.ManagerPersonId!.Value) ||
                userSubordinates!.Contains(x.Consumer!.Id) ||

                userSubordinates!.Contains(x.ReporterId) ||
                userSubordinates!.Contains(x.CreatedByUserId) ||
                userSubordinates!.Contains(x.AssigneePerson!.Id) ||

                userId!.Value == x.IncidentType.PersonId ||
                userId!.Value == x.ServiceRequestType.PersonId ||
                userId!.Value == x.SecurityApplicationType.PersonId ||

                userId!.Value == x.SLAIncidentType.PersonId ||
                userId!.Value == x.SLAServiceRequestType.PersonId ||
                userId!.Value == x.SLASecurityApplicationType.PersonId ||

                userId!.Value == x.Department.ManagerPersonId.Value ||
                userId!.Value == x.ContactPerson1.Id ||
                userId!.Value == x.ContactPerson2.Id ||
                userId!.Value == x.Consumer.Id ||

                userId!.Value == x.ReporterId ||
                userId!.Value == x.CreatedByUserId ||
                userId!.Value == x.AssigneePerson.Id);
        }

        public async Task<DataAccessResult<UserDefinedServiceDeskReportDataItem>> GetAllForUserDefinedReport(
            DataQuery dataQuery,
            string aggregate,
            string subAggregate,
            string metricsItem,
            Guid? userId = null,
            bool myIssues = false,
            List<IssueDataAccessLevel>? accessLevels = null,
            UserDefinedReportOptions? options = null)
        {
            // Without options the report uses the All status, which adds no date condition in the
            // status loop below.
            if (options == null)
            {
                options ??= new UserDefinedReportOptions()
                {
                    IncidentStatus = [UserDefinedReportOptions.IncidentStatusValues.All],
                };
            }

            UserDefinedReportHelper reportHelper = new UserDefinedReportHelper(this._context);

            AggregateFilters filters = await reportHelper.InitializeAggregateFilters(dataQuery, this);

            List<Reference>? requestedReferences = IssueMetricsHelper.GetRequestedReferences(aggregate, subAggregate, metricsItem);
            List<Reference>? _requestedReferences = new List<Reference>(requestedReferences);

            List<AdditionalCalculationField>? additionalCalculationFields = IssueMetricsHelper.GetAdditionalCalculationFields(metricsItem, filters);

            // When the aggregate already starts with the sub-aggregate and '@', a second level
            // would repeat the first, so it is dropped. For example, aggregate "Department@Name"
            // with sub-aggregate "Department" leaves no sub-aggregate.
            if (aggregate.StartsWith($"{subAggregate}@"))
            {
                subAggregate = string.Empty;
            }

            // An empty id list is set to null so that it means "no filter" and not "match
            // nothing".
            if (filters.ConsumerIds?.Count == 0)
            {
                filters.ConsumerIds = null;
            }

            if (filters.CustomerIds?.Count == 0)
            {
                filters.CustomerIds = null;
            }

            // IgnoreQueryFilters turns off the context's global query filters, so rows those
            // filters would hide can appear in the report. Change, project and problem management
            // tickets are always left out.
            var incidentsQuery = _context.Issues
                 .Include(x => x.IncidentType)
                    .ThenInclude(x => x.ApplicationTypeAttributeValue)
                 .Include(x => x.ServiceRequestType)
                    .ThenInclude(x => x.ApplicationTypeAttributeValue)
                 .Include(x => x.SecurityApplicationType)
                    .ThenInclude(x => x.ApplicationTypeAttributeValue)
                 .Include(x => x.SLAIncidentType)
                 .Include(x => x.SLAServiceRequestType)
                 .Include(x => x.SLASecurityApplicationType)
                 .Include(x => x.Department)
                 .Include(x => x.ContactPerson1)
                 .Include(x => x.ContactPerson2)
                 .Include(x => x.Consumer)
                 .Include(x => x.Requester)
                 .Include(x => x.CreatedBy)
                 .Include(x => x.AssigneePerson)

                 .Include(x => x.Status)
                    .ThenInclude(x => x.Translation)
                        .ThenInclude(x => x.Entries)

                 .Include(x => x.Priority)
                    .ThenInclude(x => x.Name)
                        .ThenInclude(x => x.Entries)

                 .Include(x => x.Impact)
                    .ThenInclude(x => x.Translation)
                        .ThenInclude(x => x.Entries)

                 .Include(x => x.Urgency)
                    .ThenInclude(x => x.Translation)
                        .ThenInclude(x => x.Entries)

                 .Include(x => x.Department)
                    .ThenInclude(x => x.Manager)

                 .Where(x => x.SystemType != SystemTypes.ChangeManagement &&
                             x.SystemType != SystemTypes.ProjectManagement &&
                             x.SystemType != SystemTypes.ProblemManagement)
                 .IgnoreQueryFilters()
                 .AsQueryable();

            // Keeps only tickets where the user is reporter, contact, consumer, assignee, creator,
            // or manager of the ticket's or the assignee's department or organization.
            if (myIssues)
            {
                incidentsQuery = incidentsQuery
                   .Where(x =>

                   x.ReporterId == userId ||
                   x.ContactPerson1.Id == userId ||
                   x.ContactPerson2.Id == userId ||
                   x.Consumer.Id == userId ||

                   x.AssigneePersonId == userId ||
                   x.CreatedByUserId == userId ||
                   x.Department.ManagerPersonId == userId ||
                   x.Organization.ManagerPersonId == userId ||
                   x.AssigneePerson.Department.Manager.Id == userId ||
                   x.AssigneePerson.Department.Organization.ManagerPerson.Id == userId

                   );
            }

            // This access level applies the same personal predicate as myIssues. When both are
            // set, the same predicate is applied twice.
            if (accessLevels?.Contains(IssueDataAccessLevel.HorizontAccethatesMyViewsIssuesAndIssuesByUsersIAssigned) == true)
            {
                incidentsQuery = incidentsQuery
                   .Where(x =>
                   x.ReporterId == userId ||
                   x.ContactPerson1.Id == userId ||
                   x.ContactPerson2.Id == userId ||
                   x.Consumer.Id == userId ||

                   x.AssigneePersonId == userId ||
                   x.CreatedByUserId == userId ||
                   x.Department.ManagerPersonId == userId ||
                   x.Organization.ManagerPersonId == userId ||
                   x.AssigneePerson.Department.Manager.Id == userId ||
                   x.AssigneePerson.Department.Organization.ManagerPerson.Id == userId

                   );
            }

            // Customer and consumer ids both match the ticket's consumer. When both lists are
            // given, a ticket must be in both lists.
            if (filters!.CustomerIds?.Any() == true)
            {
                incidentsQuery = incidentsQuery
                    .Where(x => x.Consumer != null && filters.CustomerIds!.Contains(x.Consumer.Id));
            }


            if (filters!.ConsumerIds?.Any() == true)
            {
                incidentsQuery = incidentsQuery
                    .Where(x => x.Consumer != null && filters.ConsumerIds!.Contains(x.Consumer.Id));
            }

            // A ticket matches when any one of its relations points to a listed configuration
            // item.
            if (filters!.ConfigurationItemIds!.Any())
            {
                incidentsQuery = incidentsQuery
                    .Where(x => x.IssueRelationIssue.Any(
                        i => filters.ConfigurationItemIds!.Contains(i.RelatedConfigurationItemId!.Value)));
            }

            // A ticket matches when any one of its relations points to a listed asset.
            if (filters!.AssetIds!.Any())
            {
                incidentsQuery = incidentsQuery
                    .Where(x => x.IssueRelationIssue.Any(
                        i => filters.AssetIds!.Contains(i.RelatedAssetId!.Value)));
            }

            if (filters!.ServiceSectorIds!.Any())
            {
                incidentsQuery = incidentsQuery
                    .Where(x => x.Department != null && filters.ServiceSectorIds!.Contains(x.Department.Id));
            }

            if (filters!.DepartmentIds!.Any())
            {
                incidentsQuery = incidentsQuery
                    .Where(x => x.Department != null && filters.DepartmentIds!.Contains(x.Department.Id));
            }

            if (filters.AssigneeUserIds!.Any())
            {
                incidentsQuery = incidentsQuery
                    .Where(x => x.AssigneePerson != null && filters.AssigneeUserIds!.Contains(x.AssigneePerson.Id));
            }

            if (filters!.ServiceSectorIds!.Any())
            {
                incidentsQuery = incidentsQuery
                    .Where(x => x.AssigneePerson != null && x.AssigneePerson.Department.Organization != null && filters.ServiceSectorIds!.Contains(x.AssigneePerson.Department.Organization.Id));
            }

            if (filters!.DepartmentIds!.Any())
            {
                incidentsQuery = incidentsQuery
                    .Where(x => x.AssigneePerson != null && x.AssigneePerson.Department != null && filters.DepartmentIds!.Contains(x.AssigneePerson.Department.Id));
            }

            // Each selected status adds its own Where clause, so several statuses are combined
            // with AND and narrow the result. All adds nothing.
            foreach (var status in options.IncidentStatus!)
            {
                switch (status)
                {
                    // The ticket must be opened inside the period and still open at its end. For a
                    // period of Jan 1 to Jan 31, a ticket opened Jan 10 and closed Feb 2 is kept,
                    // and one closed Jan 20 is dropped.
                    case UserDefinedReportOptions.IncidentStatusValues.Open:
                        incidentsQuery = incidentsQuery.Where(x => x.DateOpened <= filters.Period.To &&
                                                x.DateOpened >= filters.Period.From &&
                                                (x.DateClosed == null ||
                                                x.DateClosed > filters.Period.To));


                        break;
                    // The ticket must be opened within the period, whatever its close date.
                    case UserDefinedReportOptions.IncidentStatusValues.OpenedInPeriod:
                        incidentsQuery = incidentsQuery.Where(x => x.DateOpened <= filters.Period.To &&
                                                x.DateOpened >= filters.Period.From);
                        break;
                    // The ticket must be opened before the period starts. The upper bound on
                    // DateOpened is always met once the date is before From.
                    case UserDefinedReportOptions.IncidentStatusValues.OpenedBeforePeriod:
                        incidentsQuery = incidentsQuery.Where(x => x.DateOpened <= filters.Period.To &&
                                                x.DateOpened < filters.Period.From);

                        break;
                    case UserDefinedReportOptions.IncidentStatusValues.ClosedInPeriod:
                        // For software solutions, a ticket with a software type in either type
                        // slot counts as closed in the period if its type attribute date or its
                        // close date falls in the period.
                        if (options?.Solution?.Contains(UserDefinedReportOptions.SolutionTypeValues.Software) == true)
                        {
                            incidentsQuery = incidentsQuery.Where(x => ((x.ApplicationType1!.BackendReference == filters.ItemSoftware &&
                                                ((x.ApplicationTypeAttributeValue!.DateValue! >= filters.Period.From
                                                &&
                                                x.ApplicationTypeAttributeValue!.DateValue! <= filters.Period.To
                                                ||
                                                x.DateClosed >= filters.Period.From
                                                &&
                                                x.DateClosed <= filters.Period.To)))
                                                ||

                                                ((x.ApplicationType2!.BackendReference == filters.ItemSoftware &&
                                                ((x.ApplicationTypeAttributeValue!.DateValue! >= filters.Period.From
                                                &&
                                                x.ApplicationTypeAttributeValue!.DateValue! <= filters.Period.To
                                                ||
                                                x.DateClosed >= filters.Period.From
                                                &&
                                                x.DateClosed <= filters.Period.To)))
                                                )));
                        }
                        else
                        {
                            // Both ends of the period are inclusive.
                            incidentsQuery = incidentsQuery.Where(x =>
                                                (
                                                (x.DateClosed >= filters.Period.From
                                                 &&
                                                 x.DateClosed <= filters.Period.To)
                                                ));
                        }
                        break;
                    case UserDefinedReportOptions.IncidentStatusValues.All:
                    default:
                        break;
                }
            }

            // An empty formatter map is passed so the consumer value is formatted with no extra
            // formatters.
            var emptyFormatters = new Dictionary<string, Func<object?, string?>>();

            // The projection is translated to SQL, and names are taken from the "lt-LT"
            // translation entries. When no such entry exists, the field comes out null and no
            // exception is thrown.
            var query = incidentsQuery.AsNoTracking().Select(x => new UserDefinedServiceDeskReportDataItem()
            {
                DataAggregate = x.CreatedDate.ToString("yyyy-MM-dd"),
                DataSubAggregate = x.CreatedDate.ToString("yyyy-MM-dd"),

                Ticket = x.BackendReference,
                TicketType = x.SystemType,
                TicketTypeValue = x.ApplicationType1.ApplicationTypeAttributeValue.StringValue,
                Customer = AttributeFormatOptions.ConsumerFormat.GetFormattedValue(_context, x.Consumer.BackendReference, emptyFormatters),
                OpeningDate = x.DateOpened.ToString("yyyy-MM-dd"),
                SolutionDate = x.DateOpened.ToString("yyyy-MM-dd"),
                ClosingDate = x.DateClosed.HasValue ? x.DateClosed.Value.ToString("yyyy-MM-dd") : null,
                Status = x.Status!.Translation!.Entries!.FirstOrDefault(y => y.Language == "lt-LT")!.Value,
                Priority = x.Priority!.Name!.Entries!.FirstOrDefault(y => y.Language == "lt-LT")!.Value,
                ConsumerContact = $"{x.ContactPerson1!.Title}{x.ContactPerson1!.Forename}{x.ContactPerson1!.Surname}",
                Impact = x.Impact!.Translation!.Entries!.FirstOrDefault(y => y.Language == "lt-LT")!.Value,
                Urgency = x.Urgency!.Translation!.Entries!.FirstOrDefault(y => y.Language == "lt-LT")!.Value,
                LocalManager = x.Department.Manager.Title + x.Department.Manager.Forename + x.Department.Manager.Surname,
                LocalAssignee = x.AssigneePerson.Title + x.AssigneePerson.Forename + x.AssigneePerson.Surname,

                Enviroment = x.IssueRelationIssue.FirstOrDefault(y => y.BackendReference == "ENVIROMENT_JSP_WEBLOGIC")!.AttributeValues!.FirstOrDefault(y => y.Value != null)!.Value!,
                Datacenter = x.IssueRelationIssue.FirstOrDefault(y => y.BackendReference == "DATACENTER")!.AttributeValues.FirstOrDefault(y => y.Value != null)!.Value!,
                ServerRegistryNumber = x.IssueRelationIssue.FirstOrDefault(y => y.BackendReference == "REGISTER_NUMBER_ENVIRONMENT")!.AttributeValues.FirstOrDefault(y => y.Value != null)!.Value!,
                InstalledSoftware = x.IssueRelationIssue.FirstOrDefault(y => y.BackendReference == "INFORMATION_SYSTEM")!.AttributeValues!.FirstOrDefault(y => y.Value != null)!.Value!,

                Software = (x.ApplicationType1.BackendReference == filters.ItemSoftware ||
                          x.ApplicationType2.BackendReference == filters.ItemSoftware
                        ? 1 : 0
                   ),

                Hardware = (x.ApplicationType1.BackendReference == filters.ItemHardware ||
                          x.ApplicationType2.BackendReference == filters.ItemHardware
                        ? 1 : 0
                   ),

            });

            // The total is counted on the filtered projection before any paging or formatting.
            int result = query.Count();


            var formattableQuery = query.ToFormattableDataQuery(this.Context, dataQuery.Columns);

            var queriedData = formattableQuery.Query.ToDataQueryResult(formattableQuery).Result;

            // The returned result wraps the formatted, paged data together with the total counted above.
            return DataAccessResult<UserDefinedServiceDeskReportDataItem>.Create(queriedData, result);

        }
        }
    }
