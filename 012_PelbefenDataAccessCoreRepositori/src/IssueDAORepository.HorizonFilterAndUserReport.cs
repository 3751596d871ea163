/*
 * Builds issue queries for list, filter and report use. ApplyWith widens an issue query with eager
 * loads picked from the names in dataQuery.With, and it removes each name it handles from that
 * list. ApplyHorizonFilter registers one filter provider on a DataFilterBuilder. For each filter
 * descriptor (member, operator, value), the provider builds a predicate over IssueEF, or gives
 * null. GetAllForUserDefinedReport takes the access-limited base query from BasicIssueQuery,
 * applies the request's filters, and projects every matching issue into one flat report row.
 */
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
using System.Linq.Expressions;
using Kendo.Mvc;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.DataAccess.Core.Repositories
{

    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {

        /// <summary>
        /// Adds eager loads for the related data named in dataQuery.With and returns the widened
        /// query.
        /// </summary>
        private IQueryable<IssueEF> ApplyWith(IQueryable<IssueEF> query, DataQuery dataQuery)
        {
            // Set by every branch that loads relation rows, so that the relation context include
            // further down runs at most once.
            bool performAdditionalInclude = false;

            // Each recognised name is removed from dataQuery.With as it is handled, so after this
            // method the list holds only names not handled here. A name that is absent leaves the
            // query unchanged.
            if (dataQuery.With?.Remove("IssueSLA.SLADefinition") == true)
            {
                // EF Core merges Include paths that repeat a navigation, so asking for this name
                // together with the longer Name.Entries path still loads IssueSLA and
                // SLADefinition only once.
                query = query
                    .Include(c => c.IssueSLA)
                    .ThenInclude(c => c.SLADefinition);
            }

            // The issue query handler asks for the definition with its name entries under this path.
            if (dataQuery.With?.Remove("IssueSLA.SLADefinition.Name.Entries") == true)
            {
                // A ThenInclude chain can't continue an earlier chain, so the path starts again
                // from IssueSLA at the root.
                query = query
                    .Include(c => c.IssueSLA)
                    .ThenInclude(c => c.SLADefinition)
                    .ThenInclude(c => c.Name)
                    .ThenInclude(c => c.Entries);
            }

            // Loads the SLA rows with their history, for callers that read SLA history alongside
            // the issue.
            if (dataQuery.With?.Remove("IssueSLA.IssueSLAHistory") == true)
            {
                // If the SLADefinition names are also requested, this path adds IssueSLAHistory to
                // the same IssueSLA navigation rather than loading IssueSLA twice.
                query = query
                    .Include(c => c.IssueSLA)
                    .ThenInclude(c => c.IssueSLAHistory);
            }

            // The requested name says Attribute, but the navigation loaded is Definition on the
            // attribute value.
            if (dataQuery.With?.Remove("AttributeValues.Attribute") == true)
            {
                // The cast inside ThenInclude lets the lambda reach Definition, which is declared
                // on AttributeValueEF<IssueEF>.
                query = query
                    .Include(c => c.AttributeValues)
                    .ThenInclude(x => ((AttributeValueEF<IssueEF>)x).Definition);
            }

            // Here Name in the requested path maps to the Label navigation of the definition.
            if (dataQuery.With?.Remove("AttributeValues.Attribute.Name.Entries") == true)
            {
                // Loads the attribute definition and then its label entries, so a translated label
                // can be read without further queries.
                query = query
                    .Include(c => c.AttributeValues)
                    .ThenInclude(x => ((AttributeValueEF<IssueEF>)x).Definition)
                    .ThenInclude(x => x.Label)
                    .ThenInclude(x => x.Entries);
            }

            // The names from here down all load rows of the issue's relation table, each with a
            // different related entity.
            if (dataQuery.With?.Remove("Documents") == true)
            {
                // Include can't filter here, so every relation row of the issue is loaded, not
                // only the rows that point to a document.
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Document);
                // Marks that the relation rows were loaded, so their context is added at the end.
                performAdditionalInclude = true;
            }

            // Observer groups come from the UserGroup navigation of the relation rows.
            if (dataQuery.With?.Remove("ObserverGroups") == true)
            {
                // Loads the user group on each relation row.
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).UserGroup);
                // Same marker as the other relation branches.
                performAdditionalInclude = true;
            }

            // The key is a class constant, not a literal.
            if (dataQuery.With?.Remove(COST_CENTERS_ATTRIUBUTE_NAME) == true)
            {
                // Loads the cost center on each relation row.
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).CostCenter);
                // Same marker as the other relation branches.
                performAdditionalInclude = true;
            }

            // This name follows IssueRelationParentIssue, the other side of the relation, and
            // loads the related Issue on it.
            if (dataQuery.With?.Remove("Issues") == true)
            {
                // Loads the related issue through the parent-side relation rows.
                query = query
                    .Include(c => c.IssueRelationParentIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Issue);
                // Sets the same marker, and the context include at the end runs on
                // IssueRelationIssue.
                performAdditionalInclude = true;
            }

            // "Organizations" and "ServiceCompanies" load the same Organization navigation, so
            // requesting both gives the same include twice, and EF Core merges it.
            if (dataQuery.With?.Remove("Organizations") == true)
            {
                // Loads the organization on each relation row.
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Organization);
                // Same marker as the other relation branches.
                performAdditionalInclude = true;
            }

            // Loads the same navigation as "Organizations".
            if (dataQuery.With?.Remove("ServiceCompanies") == true)
            {
                // Loads the organization on each relation row.
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Organization);
                // Same marker as the other relation branches.
                performAdditionalInclude = true;
            }

            // The key is a class constant.
            if (dataQuery.With?.Remove(ASSETS_ATTRIUBUTE_NAME) == true)
            {
                // Loads the asset on each relation row.
                query = query
                     .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Asset);
                // Same marker as the other relation branches.
                performAdditionalInclude = true;
            }

            // The key is a class constant.
            if (dataQuery.With?.Remove(CONFIGURATION_ITEMS_ATTRIUBUTE_NAME) == true)
            {
                // Loads the configuration item on each relation row.
                query = query
                     .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).ConfigurationItem);
                // Same marker as the other relation branches.
                performAdditionalInclude = true;
            }

            // This constant and "Persons" below both load the Person navigation.
            if (dataQuery.With?.Remove(ASSIGNEE_PERSON_ATTRIUBUTE_NAME) == true)
            {
                // Loads the person on each relation row.
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Person);
                // Same marker as the other relation branches.
                performAdditionalInclude = true;
            }

            // Loads the same navigation as the assignee constant above.
            if (dataQuery.With?.Remove("Persons") == true)
            {
                // Loads the person on each relation row.
                query = query
                    .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).Person);
                // Same marker as the other relation branches.
                performAdditionalInclude = true;
            }

            // Every relation include above also needs the relation's context row, so it is loaded
            // once here if any of them ran, rather than in each branch.
            if (performAdditionalInclude)
            {
                // The context row holds the SystemCode that tells, for example, an assignee person
                // from an observer person on the same relation table.
                query = query
                     .Include(c => c.IssueRelationIssue)
                    .ThenInclude(x => ((IssueRelationEF)x).IssueRelationContext);

            }

            // The query is returned without running it; only the includes are added.
            return query;
        }


        /// <summary>
        /// Filters of the advanced filter panel on issues (members "HorizonFilter.*", see
        /// HorizonFilter.Issue): plain fields, related people and groups, and the scope filters
        /// "my issues" and "issues of my subordinates" for the given user.
        /// </summary>
        private void ApplyHorizonFilter(DataFilterBuilder<IssueEF> filterBuilder,
            Guid? userId = null,
            List<Guid>? userGroupIds = null,
            List<Guid>? userSubordinates = null)
        {
            // Falls back to Guid.Empty, so the expression trees below compare against a
            // non-nullable value.
            var me = userId ?? Guid.Empty;
            // With no subordinates the list is empty, so the subordinate predicate is false for
            // every issue: value "true" then keeps nothing and "false" keeps every issue.
            var subordinates = userSubordinates ?? [];
            // Both context codes are read once here and captured by the expression trees built
            // below.
            var assignee = Pelbefen.Shared.IssuePersonRelationContextCode.Assignee;
            // Observer code, used by the Observers member and the role-based MyIssue test.
            var observer = Pelbefen.Shared.IssuePersonRelationContextCode.Observer;

            // The provider runs once per filter descriptor. It returns a predicate, or null when
            // the member isn't listed below or its value gives no usable test.
            filterBuilder.AddFilterProvider(descriptor =>
            {
                // Every parse below reads this one string, so a single descriptor value can act as
                // ids, a flag, a date, a number or a role list.
                var text = descriptor.Value?.ToString() ?? string.Empty;
                // Splits on comma or semicolon, trims, and drops any piece that isn't a GUID; for
                // example "<guid>; x ;<guid>" gives two ids.
                var ids = text.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => Guid.TryParse(p.Trim(), out var g) ? g : (Guid?)null)
                    .Where(g => g.HasValue).Select(g => g!.Value).ToList();
                // Only a value that parses as false gives false; "True" gives true, and any
                // non-boolean text also gives true.
                var flag = !bool.TryParse(text, out var b) || b;
                // A DateTime value is used as it is; otherwise the text is parsed with the
                // invariant culture, and null means neither worked.
                DateTime? date = descriptor.Value as DateTime? ?? (DateTime.TryParse(text, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var d) ? d : null);
                // Parsed with the invariant culture, so "1.5" is read as 1.5, while "1,5" fails
                // and gives null.
                double? number = double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var n) ? n : null;
                // The day's midnight and the next midnight form the window [day, next) that the
                // date tests use.
                var day = date?.Date ?? DateTime.MinValue;
                // Used as the exclusive upper bound for eq and lte, and as the lower bound for gt.
                var next = day.AddDays(1);
                // "Days count" members: the whole days from the date to today, compared with the number.
                var countedDay = DateTime.Now.Date.AddDays(-(number ?? 0));
                // Example: a number of 3 with today T gives countedDay T−3 and countedNext T−2. A
                // fractional number such as 2.5 moves the bounds to midday.
                var countedNext = countedDay.AddDays(1);
                // neq and doesnotcontain keep the issues that eq and contains leave out.
                var negate = descriptor.Operator is FilterOperator.IsNotEqualTo or FilterOperator.DoesNotContain;

                // The member's value (one field, or the values of related rows) put into the test.
                Expression<Func<IssueEF, bool>>? on<T>(Expression<Func<IssueEF, T>> field, Expression<Func<T, bool>>? test)
                {
                    // A null test, for example a date member whose value isn't a date, makes the
                    // whole member give null.
                    if (test == null) return null;
                    // The visitor receives the field's body in place of the test's parameter, so
                    // the visited test reads the issue's field directly.
                    var visitor = new SubstExpressionVisitor();
                    // Keyed by the test's own parameter, so only that parameter is replaced.
                    visitor.subst[test.Parameters[0]] = field.Body;
                    // Visits the test body with that mapping in place.
                    var body = visitor.Visit(test.Body);
                    // The result is one lambda over the field's IssueEF parameter. Negation wraps
                    // the whole test: neq on Tags with id A keeps issues lacking tag A, including
                    // issues with no tags at all.
                    return Expression.Lambda<Func<IssueEF, bool>>(negate ? Expression.Not(body) : body, field.Parameters);
                }

                // Values of related rows: isnull and isnotnull ask whether there is any, the other
                // operators whether any passes the test.
                Expression<Func<IEnumerable<T>, bool>>? any<T>(Expression<Func<T, bool>>? test)
                {
                    // For related rows, isnull means there are none, whatever the value is.
                    if (descriptor.Operator == FilterOperator.IsNull) return c => !c.Any();
                    // isnotnull means at least one related row exists.
                    if (descriptor.Operator == FilterOperator.IsNotNull) return c => c.Any();
                    // With any other operator and no test, the member gives no predicate.
                    if (test == null) return null;
                    // The parameter stands for the related values that on() supplies as the field.
                    var values = Expression.Parameter(typeof(IEnumerable<T>), "c");
                    // Builds c => c.Any(test) as an expression tree by passing the test lambda as
                    // the predicate argument of Enumerable.Any.
                    return Expression.Lambda<Func<IEnumerable<T>, bool>>(Expression.Call(typeof(Enumerable), nameof(Enumerable.Any), [typeof(T)], values, test), values);
                }

                // eq, neq and any other operator all test membership in the parsed ids. When no
                // piece parsed as a GUID, nothing matches before negation.
                Expression<Func<Guid?, bool>> idTest = descriptor.Operator switch
                {
                    FilterOperator.IsNull => v => v == null,
                    FilterOperator.IsNotNull => v => v != null,
                    _ => v => v != null && ids.Contains(v.Value)
                };
                // A substring test on the raw filter text. The operator isn't consulted here; only
                // negate changes its meaning.
                Expression<Func<string?, bool>> textTest = v => v != null && v.Contains(text);
                // Works at day granularity. For day D: gt keeps D+1 and later, gte keeps D and
                // later, lt keeps dates before D, lte keeps dates up to the end of D, and eq keeps
                // D itself.
                Expression<Func<DateTime?, bool>>? dateTest = descriptor.Operator switch
                {
                    FilterOperator.IsNull => v => v == null,
                    FilterOperator.IsNotNull => v => v != null,
                    _ when date == null => null,
                    FilterOperator.IsGreaterThan => v => v >= next,
                    FilterOperator.IsGreaterThanOrEqualTo => v => v >= day,
                    FilterOperator.IsLessThan => v => v < day,
                    FilterOperator.IsLessThanOrEqualTo => v => v < next,
                    _ => v => v >= day && v < next
                };
                // Compares the whole-days age with the number. With number 3: gt keeps dates
                // before T−3, lte keeps T−3 and later, and eq keeps the day T−3. isnull and
                // isnotnull fall to the day-window case.
                Expression<Func<DateTime?, bool>>? daysTest = number == null ? null : descriptor.Operator switch
                {
                    FilterOperator.IsGreaterThan => v => v < countedDay,
                    FilterOperator.IsGreaterThanOrEqualTo => v => v < countedNext,
                    FilterOperator.IsLessThan => v => v >= countedNext,
                    FilterOperator.IsLessThanOrEqualTo => v => v >= countedDay,
                    _ => v => v >= countedDay && v < countedNext
                };
                // A null value fails every lifted comparison. Any operator without its own branch
                // tests for equality.
                Expression<Func<double?, bool>>? numberTest = number == null ? null : descriptor.Operator switch
                {
                    FilterOperator.IsGreaterThan => v => v > number,
                    FilterOperator.IsGreaterThanOrEqualTo => v => v >= number,
                    FilterOperator.IsLessThan => v => v < number,
                    FilterOperator.IsLessThanOrEqualTo => v => v <= number,
                    _ => v => v == number
                };

                // The issue's SLA of the action (response or resolution), not cancelled: the minutes
                // left, its duration in minutes and the percentage of it elapsed.
                Expression<Func<IssueEF, IEnumerable<double?>>> slaRemaining(Pelbefen.Shared.SLADefinitionAction action) => x => x.IssueSLA
                    .Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == action).Select(s => (double?)(s.DurationInSeconds - s.ElapsedTimeInSeconds) / 60);
                // The casts come before the divisions by 60, so the results keep fractions: 5400
                // seconds gives 90 minutes, and 90 seconds gives 1.5. For remaining time, 5400 −
                // 6000 gives −10, so an overrun SLA has negative minutes left.
                Expression<Func<IssueEF, IEnumerable<double?>>> slaMinutes(Pelbefen.Shared.SLADefinitionAction action) => x => x.IssueSLA
                    .Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == action).Select(s => (double?)s.DurationInSeconds / 60);
                // SLAs with zero duration are left out before the division. For example, 2700 of
                // 5400 elapsed seconds gives 50.
                Expression<Func<IssueEF, IEnumerable<double?>>> slaPercentage(Pelbefen.Shared.SLADefinitionAction action) => x => x.IssueSLA
                    .Where(s => s.SLAStatus != SLACANCELLED && s.SLADefinition.SLAAction == action && s.DurationInSeconds > 0).Select(s => (double?)s.ElapsedTimeInSeconds * 100 / s.DurationInSeconds);

                // MyIssue names the user's roles in the issue (e.g. "AssigneePerson", "Author", several
                // joined with commas); a value naming none keeps the test of any relation to the user.
                var roles = text.ToUpperInvariant().Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(r => r.Trim()).ToList();
                // Each role is trimmed and upper-cased, then matched against the *_VALUE
                // constants; for example "Author, Reporter" sets asAuthor and asReporter.
                bool asAuthor = roles.Contains(AUTHOR_VALUE), asReporter = roles.Contains(REPORTER_VALUE), asObserver = roles.Contains(OBSERVER_VALUE),
                    asRecipient = roles.Contains(SERVICE_RECIPIENT_VALUE), asObserverGroup = roles.Contains(OBSERVER_GROUP_VALUE),
                    asAcceptee = roles.Contains(ACCEPTEE_PERSON_VALUE), asPendingAcceptee = roles.Contains(PENDING_ACCEPTEE_PERSON_VALUE),
                    asStageAction = roles.Contains(STAGE_ACTION_PERSON_VALUE), asPendingStageAction = roles.Contains(PENDING_STAGE_ACTION_PERSON_VALUE),
                    asAssignee = roles.Contains(ASSIGNEE_PERSON_VALUE), asAssigneeGroups = roles.Contains(ASSIGNEE_GROUPS_VALUE);
                // True when at least one role matched, which selects the role-based MyIssue arm
                // instead of the plain one.
                var byRole = asAuthor || asReporter || asObserver || asRecipient || asObserverGroup || asAcceptee || asPendingAcceptee
                    || asStageAction || asPendingStageAction || asAssignee || asAssigneeGroups;
                // An empty list in place of null lets the role arm call Contains without a null
                // check.
                var groups = userGroupIds ?? [];

                // Arms are tried in order, so MyIssue with roles must come before plain MyIssue.
                // The role arm has no flag and ignores negate, and a role list never parses as a
                // boolean. The overdue arms compare against flag, so "false" keeps issues that
                // aren't overdue. Unknown members give null.
                return descriptor.Member switch
                {
                    HorizonFilter.Issue.Description => on(x => x.DescriptionPlainText, textTest),
                    HorizonFilter.Issue.Number => on(x => x.Number, textTest),
                    HorizonFilter.Issue.Subject => on(x => x.Subject, textTest),
                    HorizonFilter.Issue.IssueTypeId => on(x => x.IssueTypeId, idTest),
                    HorizonFilter.Issue.IssueCategoryId => on(x => x.IssueCategoryId, idTest),
                    HorizonFilter.Issue.IssueUrgencyId => on(x => x.IssueUrgencyId, idTest),
                    HorizonFilter.Issue.IssueImpactId => on(x => x.IssueImpactId, idTest),
                    HorizonFilter.Issue.IssueStatusId => on(x => x.IssueStatusId, idTest),
                    HorizonFilter.Issue.IssuePriorityId => on(x => x.IssuePriorityId, idTest),
                    HorizonFilter.Issue.JiraIssueStatusId => on(x => x.JiraIssueStatusId, idTest),
                    HorizonFilter.Issue.JiraIssuePriorityId => on(x => x.JiraIssuePriorityId, idTest),
                    HorizonFilter.Issue.CommunicationChannelId => on(x => x.CommunicationChannelId, idTest),
                    HorizonFilter.Issue.AssigneeGroupId => on(x => x.AssigneeGroupId, idTest),
                    HorizonFilter.Issue.ReporterId => on(x => x.ReporterId, idTest),
                    HorizonFilter.Issue.ReporterOrganizationId => on(x => x.ReporterOrganizationId, idTest),
                    HorizonFilter.Issue.AuthorId => on(x => x.AuthorId, idTest),
                    HorizonFilter.Issue.AuthorEmail => on(x => x.AuthorEmail, textTest),
                    HorizonFilter.Issue.ServiceRecipientId => on(x => x.ServiceRecipientId, idTest),
                    HorizonFilter.Issue.JiraTransferredById => on(x => x.JiraTransferredById, idTest),
                    HorizonFilter.Issue.IsQuestionnaireFill => x => x.IsQuestionnaireFill == flag,
                    HorizonFilter.Issue.CreatedDate => on(x => x.CreatedDate, dateTest),
                    HorizonFilter.Issue.ClosedDate => on(x => x.ClosedDate, dateTest),
                    HorizonFilter.Issue.DueDate => on(x => x.DueDate, dateTest),
                    HorizonFilter.Issue.DueDateSLA => on(x => x.DueDateSLA, dateTest),
                    HorizonFilter.Issue.CreatedDateDaysCount => on(x => x.CreatedDate, daysTest),
                    HorizonFilter.Issue.ClosedDateDaysCount => on(x => x.ClosedDate, daysTest),
                    HorizonFilter.Issue.DueDateDaysCount => on(x => x.DueDate, daysTest),
                    HorizonFilter.Issue.DueDateSLADaysCount => on(x => x.DueDateSLA, daysTest),
                    HorizonFilter.Issue.IssueWorkLogCreatedDate => on(x => x.WorkLog.Select(w => (DateTime?)w.CreatedAt), any(dateTest)),
                    HorizonFilter.Issue.IssueWorkLogCreatedDateDaysCount => on(x => x.WorkLog.Select(w => (DateTime?)w.CreatedAt), any(daysTest)),
                    HorizonFilter.Issue.DueDateOverdue => x => (x.DueDate < DateTime.UtcNow && x.ClosedDate == null) == flag,
                    HorizonFilter.Issue.DueDateSLAOverdue => x => (x.DueDateSLA < DateTime.UtcNow && x.ClosedDate == null) == flag,
                    HorizonFilter.Issue.ResolutionTime => on(slaRemaining(Pelbefen.Shared.SLADefinitionAction.Resolution), any(numberTest)),
                    HorizonFilter.Issue.ResponseTime => on(slaRemaining(Pelbefen.Shared.SLADefinitionAction.Response), any(numberTest)),
                    HorizonFilter.Issue.ResolutionTimeMinutes => on(slaMinutes(Pelbefen.Shared.SLADefinitionAction.Resolution), any(numberTest)),
                    HorizonFilter.Issue.ResponseTimeMinutes => on(slaMinutes(Pelbefen.Shared.SLADefinitionAction.Response), any(numberTest)),
                    HorizonFilter.Issue.ResolutionTimePercentage => on(slaPercentage(Pelbefen.Shared.SLADefinitionAction.Resolution), any(numberTest)),
                    HorizonFilter.Issue.ResponseTimePercentage => on(slaPercentage(Pelbefen.Shared.SLADefinitionAction.Response), any(numberTest)),
                    HorizonFilter.Issue.CostCenters => on(x => x.IssueRelationIssue.Where(r => r.CostCenterId != null).Select(r => r.CostCenterId), any(idTest)),
                    HorizonFilter.Issue.ConfigurationItems => on(x => x.IssueRelationIssue.Where(r => r.ConfigurationItemId != null).Select(r => r.ConfigurationItemId), any(idTest)),
                    HorizonFilter.Issue.Tags => on(x => x.Tags.Select(t => (Guid?)t.TagId), any(idTest)),
                    HorizonFilter.Issue.AssigneePersons => on(x => x.IssueRelationIssue.Where(r => r.PersonId != null && r.IssueRelationContext.SystemCode == assignee).Select(r => r.PersonId), any(idTest)),
                    HorizonFilter.Issue.Observers => on(x => x.IssueRelationIssue.Where(r => r.PersonId != null && r.IssueRelationContext.SystemCode == observer).Select(r => r.PersonId), any(idTest)),
                    HorizonFilter.Issue.ObserverGroupId => on(x => x.IssueRelationIssue.Where(r => r.UserGroupId != null && r.IssueRelationContext.SystemCode == Pelbefen.Shared.IssueUserGroupRelationContextCode.ObserverGroup).Select(r => r.UserGroupId), any(idTest)),
                    HorizonFilter.Issue.AssigneeGroupIdInHistory => on(x => x.IssueHistory.Where(h => h.NewValueId != null && h.AttributeDefinition.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.IssueAssigneeGroup).Select(h => h.NewValueId), any(idTest)),
                    HorizonFilter.Issue.ResumedInHistory => x => (x.ResumedDate != null) == flag,
                    HorizonFilter.Issue.Subcontractor => on(x => x.IssueRelationIssue.Where(r => r.OrganizationId != null && r.Organization.OrganizationType.SystemCode == Pelbefen.Shared.OrganizationTypeCode.Subcontractor).Select(r => r.OrganizationId), any(idTest)),
                    HorizonFilter.Issue.AssigneeManagerId => on(x => x.IssueRelationIssue.Where(r => r.PersonId != null && r.IssueRelationContext.SystemCode == assignee)
                        .SelectMany(r => r.Person.OrganizationPerson).Where(o => o.ManagerId != null).Select(o => o.ManagerId), any(idTest)),
                    HorizonFilter.Issue.AssigneeJobTitle => on(x => x.IssueRelationIssue.Where(r => r.PersonId != null && r.IssueRelationContext.SystemCode == assignee)
                        .SelectMany(r => r.Person.OrganizationPerson).Select(o => o.JobTitle), any(textTest)),
                    HorizonFilter.Issue.MyIssue when byRole => x =>
                        (asAuthor && x.AuthorId == me) || (asReporter && x.ReporterId == me) || (asRecipient && x.ServiceRecipientId == me)
                        || (asAssignee && x.IssueRelationIssue.Any(r => r.PersonId == me && r.IssueRelationContext.SystemCode == assignee))
                        || (asObserver && x.IssueRelationIssue.Any(r => r.PersonId == me && r.IssueRelationContext.SystemCode == observer))
                        || (asObserverGroup && x.IssueRelationIssue.Any(r => r.UserGroupId.HasValue && groups.Contains(r.UserGroupId.Value) && r.IssueRelationContext.SystemCode == Pelbefen.Shared.IssueUserGroupRelationContextCode.ObserverGroup))
                        || (asAssigneeGroups && x.AssigneeGroupId.HasValue && groups.Contains(x.AssigneeGroupId.Value))
                        || (asAcceptee && x.IssueApproval.Any(a => a.ApprovalById == me))
                        || (asPendingAcceptee && x.IssueApproval.Any(a => a.ApprovalById == me && a.ApprovalResult == null && a.CanceledDate == null))
                        || (asStageAction && x.IssueWorkflowStageAction.Any(a => a.ToBeProcessById == me))
                        || (asPendingStageAction && x.IssueWorkflowStageAction.Any(a => a.ToBeProcessById == me && a.ProcessingDate == null && a.CanceledDate == null)),
                    HorizonFilter.Issue.MyIssue => x => (x.AuthorId == me || x.ReporterId == me
                        || x.IssueRelationIssue.Any(r => r.PersonId == me)
                        || (userGroupIds != null && x.AssigneeGroupId.HasValue && userGroupIds.Contains(x.AssigneeGroupId.Value))) == flag,
                    HorizonFilter.Issue.IssueOfMySubordinates or HorizonFilter.Issue.IssueOfMyDirectSubordinates => x =>
                        ((x.ReporterId.HasValue && subordinates.Contains(x.ReporterId.Value))
                        || (x.AuthorId.HasValue && subordinates.Contains(x.AuthorId.Value))
                        || x.IssueRelationIssue.Any(r => r.PersonId.HasValue && subordinates.Contains(r.PersonId.Value))) == flag,
                    _ => null
                };
            });
        }
            /// <summary>
        /// One flat row per issue the user may see and the report's filter (the request's filters)
        /// keeps, for the user-defined report; the report builder
        /// groups the rows by the chosen fields. With options.ForQuestionnaire only issues whose
        /// questionnaire was filled are given.
        /// </summary>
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
            // Access levels, the user and the myIssues switch are applied in BasicIssueQuery,
            // before the request's filters narrow the query further.
            var query = (await BasicIssueQuery(dataQuery, userId, myIssues, accessLevels)).ApplyFilter(dataQuery.DataSourceRequest?.Filters);
            // Without options, or with ForQuestionnaire false, every issue is kept.
            if (options?.ForQuestionnaire == true)
            {
                // Applied after the request's filters, so both restrictions hold.
                query = query.Where(x => x.IsQuestionnaireFill);
            }

            // The context id is fetched first, so the projection can compare relation rows by that
            // id.
            var assigneeContextId = await GetIssueAssigneeRelationContextId();

            // The projection runs as one query with no paging, so every matching issue becomes an
            // in-memory row. Assignee ids are limited to the assignee context, while cost center,
            // configuration item and asset ids are taken from every relation row that has one.
            var rows = await query.Select(x => new UserDefinedServiceDeskReportDataItem
            {
                IssueId = x.Id,
                IssueTypeId = x.IssueTypeId,
                IssueCategoryId = x.IssueCategoryId,
                IssuePriorityId = x.IssuePriorityId,
                IssueStatusId = x.IssueStatusId,
                IssuePriorityWeight = x.IssuePriority != null ? x.IssuePriority.Weight : null,
                IssueImpactId = x.IssueImpactId,
                IssueImpactWeight = x.IssueImpact != null ? x.IssueImpact.Weight : null,
                IssueUrgencyId = x.IssueUrgencyId,
                AssigneePersonIds = x.IssueRelationIssue.Where(r => r.IssueRelationContextId == assigneeContextId && r.PersonId != null).Select(r => r.PersonId!.Value).ToList(),
                AssigneeGroupId = x.AssigneeGroupId,
                ReporterCompany = x.ReporterCompany,
                ReporterPersonId = x.ReporterId,
                ReporterOrganizationId = x.ReporterOrganizationId,
                AuthorId = x.AuthorId,
                CreatedDate = x.CreatedDate,
                ClosedDate = x.ClosedDate,
                DueDate = x.DueDate,
                DueDateSLA = x.DueDateSLA,
                WorkflowStageId = x.WorkflowStageId,
                IsQuestionnaireFill = x.IsQuestionnaireFill,
                CostCenterIds = x.IssueRelationIssue.Where(r => r.CostCenterId != null).Select(r => r.CostCenterId!.Value).ToList(),
                ConfigurationItemIds = x.IssueRelationIssue.Where(r => r.ConfigurationItemId != null).Select(r => r.ConfigurationItemId!.Value).ToList(),
                AssetIds = x.IssueRelationIssue.Where(r => r.AssetId != null).Select(r => r.AssetId!.Value).ToList(),
            }).ToListAsync();

            // Wraps the complete row list.
            var result = new DataAccessResult<UserDefinedServiceDeskReportDataItem>(rows);
            // Without paging, the total count equals the number of rows loaded.
            result.SetTotalCount(rows.Count);
            // The rows are returned ungrouped; grouping by the chosen fields happens in the report
            // builder.
            return result;
        }
}

}
