/*
 * Reads and updates help-desk issue data for detail widgets, statistic charts, access comparisons
 * and change logs, all through the shared _context. The widget builders load an issue or its
 * relations, pick attribute definitions by system code, and project the stored attribute values
 * into DTOs. Dictionary values are translated by building a "<type>_<value>" key. The statistic
 * methods load issues or workflow steps for a window, group them, and turn minutes or counts into
 * fractions of the total. The update methods write one column straight to the database and then
 * record an IssueAttributeLog through Create, which GetAttributeLogsForIssue later reads back
 * together with the name of the person who made the change.
 */
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.Issue.Queries;
using System.Linq.Expressions;
using System.Security.Cryptography;
using static Pelbefen.DataAccess.Core.Repositories.IssueDAORepository;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Issue, IssueEF>
    {
        /// <summary>
        /// SingleOrDefault throws when more than one issue remains, so callers must filter to a
        /// single issue first.
        /// </summary>
        public override IssueEF ApplyIncludances(IQueryable<IssueEF> items)
        {
            // The lookup entities, the attribute values, and the permissions with their access
            // levels all load in the same query, so the returned entity can be read without
            // further loads of these navigations.
            return items
                   .Include(x => x.IssuePriority)
                   .Include(x => x.IssueCategory)
                   .Include(x => x.IssueType)
                   .Include(x => x.IssueImpact)
                   .Include(x => x.IssueUrgency)
                   .Include(x => x.AttributeValue)
                   .Include(x => x.Permissions)
                        .ThenInclude(x => x.AccessLevels)
                   .SingleOrDefault();
        }

        /// <summary>
        /// Returns the numeric value that the issue stores for one fixed attribute, or 0 when there
        /// is none. The issue must exist, because its AttributeValues are read without a null
        /// check.
        /// </summary>
        public double GetIssuePriorityNumber(Guid issueId)
        {
            // Fixed attribute id that selects which stored value is read. The sibling number
            // methods follow the same pattern with their own id.
            var id = Guid.Parse("7e8498b7-0cc1-45db-87c8-15a5a180b0e8");
            // SingleOrDefault loads the issue, so the AttributeValues filter below runs in memory
            // on that object rather than in SQL.
            var issue = _context.Entities<Issue>().SingleOrDefault(x => x.Id == issueId);
            double result = 0;
            // The test is false both when no value exists for the attribute and when its
            // NumericValue is null, and in either case result keeps its 0 default. Example: a
            // stored 3.5 returns 3.5, and a missing value returns 0. When several values share the
            // attribute id, FirstOrDefault takes the first one in the collection.
            if (issue.AttributeValues.FirstOrDefault(y => y.AttributeId == id)?.NumericValue != null)
            {
                result = issue.AttributeValues.FirstOrDefault(y => y.AttributeId == id)?.NumericValue.Value ?? 0;
            }
            return result;
        }

        /// <summary>
        /// Uses the same lookup as GetIssuePriorityNumber: the numeric value of one attribute on
        /// the loaded issue, with 0 as the fallback.
        /// </summary>
        public double GetIssueUrgencyNumber(Guid issueId)
        {
            var id = Guid.Parse("6565da19-122f-4086-bcda-politic-organisation");
            var issue = _context.Entities<Issue>().SingleOrDefault(x => x.Id == issueId);
            double result = 0;
            if (issue.AttributeValues.FirstOrDefault(y => y.AttributeId == id)?.NumericValue != null)
            {
                result = issue.AttributeValues.FirstOrDefault(y => y.AttributeId == id)?.NumericValue.Value ?? 0;
            }
            return result;
        }

        /// <summary>
        /// Same lookup and 0 fallback as the other number methods, keyed by the attribute id parsed
        /// below.
        /// </summary>
        public double GetPoliticalScore(Guid issueId)
        {
            var id = Guid.Parse("6565da19-122f-4086-bcda-politic-organisation");
            var issue = _context.Entities<Issue>().SingleOrDefault(x => x.Id == issueId);
            double result = 0;
            if (issue.AttributeValues.FirstOrDefault(y => y.AttributeId == id)?.NumericValue != null)
            {
                result = issue.AttributeValues.FirstOrDefault(y => y.AttributeId == id)?.NumericValue.Value ?? 0;
            }
            return result;
        }

        /// <summary>
        /// Same pattern for the attribute id parsed below. A missing value or a null NumericValue
        /// returns 0.
        /// </summary>
        public double GetIssueImpactNumber(Guid issueId)
        {
            var id = Guid.Parse("7040756c-2a1d-445e-a955-5ac4044e4bde");
            var issue = _context.Entities<Issue>().SingleOrDefault(x => x.Id == issueId);
            double result = 0;
            if (issue.AttributeValues.FirstOrDefault(y => y.AttributeId == id)?.NumericValue != null)
            {
                result = issue.AttributeValues.FirstOrDefault(y => y.AttributeId == id)?.NumericValue.Value ?? 0;
            }
            return result;
        }

        /// <summary>
        /// Builds the persons widget for one issue. It lists the related person items with a fixed
        /// set of attributes, the current user's phone, and whether that user may change the
        /// status.
        /// </summary>
        public GetIssuePersonsWidgetQuery.GetIssuePersonsWidgetQueryResult GetIssuePersonsWidgetData(GetIssuePersonsWidgetQuery dataQuery)
        {
            // 1) Load persons sorted by last name
            var issue = _context.Entities<Issue>()
                .Include(x => x.IssueRelations)
                .Include(x => x.WorkflowStep)
                .SingleOrDefault(x => x.Id == dataQuery.IssueId);

            // Distinct runs before sorting so a person linked through several relations appears
            // once. The sort key is the last space-separated word of Name, so "Anna Maria Kovac"
            // sorts under "Kovac".
            var persons = issue
                .IssueRelations
                .Where(x => x.ConfigurationItem.ConfigurationItemType.Code == "Person")
                .Select(e => e.ConfigurationItem)
                .Distinct()
                .ToList()
                .OrderBy(e => e.Name.Split(' ').Last() ?? string.Empty)
                .ToList();

            // True only when the signed-in user is linked to one of the listed persons. Both the
            // phone lookup and CanChangeStatus depend on it.
            bool isCurrentPersonAssignee = persons.Any(x => x.UserId.HasValue && x.UserId == _context.UserId);

            string? phone = null;
            // The phone is read only for the current user and only in this case. Otherwise Phone
            // stays null.
            if (isCurrentPersonAssignee)
            {
                // The phone definition is found by Code, while the person attributes further down
                // are matched by SystemCode. If no definition has this code, phone stays null.
                var phoneAttribute = _context.Entities<Domain.Entities.CMDB.Attributes.Attribute>()
                .FirstOrDefault(x => x.Code == "System_Person_Phone");

                if (phoneAttribute != null)
                {
                    // The value row is matched by InstanceId equal to the signed-in user's id. It
                    // is therefore found only when a PersonAttributeValue is stored under that
                    // same id, and the first such row wins.
                    var v = _context.Entities<PersonAttributeValue>()
                        .FirstOrDefault(x => x.InstanceId == _context.UserId && x.AttributeId == phoneAttribute.Id);

                    if (v != null)
                    {
                        // Only TextValue is read. A phone stored in another value column comes
                        // back as null.
                        phone = v.TextValue;
                    }
                }
            }


            // 2) Load attribute definitions
            var allowedAttributesWithSystemCode = _context.Entities<Domain.Entities.CMDB.Attributes.Attribute>()
               .Where(x => x.SystemCode == "System_Person_FirstName" ||
                           x.SystemCode == "System_Person_LastName" ||
                           x.SystemCode == "System_Person_BirthDate" ||
                           x.SystemCode == "System_Person_Email" ||
                           x.SystemCode == "System_Person_Position" ||
                           x.SystemCode == "System_Person_Manager")
               .Select(a => new
               {
                   a.Id,
                   a.SystemCode,
                   a.Name,
                   a.DataType,
                   a.DictionaryType
               })
               .ToList();

            // 3) Load ALL TranslationEntryEF from DB for dictionary values
            var allDictionaryTranslations = _context.Entities<TranslationEntryEF>()
                .Include(x => x.Language)
                .Where(x => x.Key != null)
                .Where(x =>
                    allowedAttributesWithSystemCode.Select(a => a.DictionaryType).Contains(x.Key.Code))
                .OrderBy(x => x.NeutralValue)
                .ToList();

            // 4) Project persons → only requested attributes
            var personDtos = persons.Select(p => new IssuePersonsWidgetDto
            {
                PersonId = p.Id,
                Attributes = p.AttributeValues
                    .Where(a => allowedAttributesWithSystemCode.Any(d => d.Id == a.AttributeId))
                    .Select(a =>
                    {
                        // First cannot fail here, because the Where above already passed only
                        // values whose AttributeId appears in the definition list.
                        var def = allowedAttributesWithSystemCode.First(d => d.Id == a.AttributeId);

                        // Each value is mapped by its definition's SystemCode. Codes without their
                        // own case fall through to the default branch, which keeps the
                        // definition's DataType and flattens the value to a string.
                        switch (def.SystemCode)
                        {
                            /* ------------------------------------------------------------
                               PERSON OBJECT REFERENCE  (Person Position)
                             ------------------------------------------------------------ */
                            case "System_Person_Position":
                                {
                                    // Position is returned as a reference. ValueHorizonEntityId
                                    // carries the raw object id, and ValueKey is the English
                                    // translation of "relation_<ObjectValue>", or that composed
                                    // key itself when no loaded translation matches. Example:
                                    // ObjectValue g gives the key "relation_g".
                                    return new IssuePersonsWidgetAttributeValueDto
                                    {
                                        DataType = Shared.AttributeDataType.Reference,
                                        SystemCode = def.SystemCode,
                                        Label = def.Name,

                                        ValueHorizonEntityId = a.ObjectValue,
                                        ValueKind = "Person",
                                        ValueKey = GetTranslatedValue(allDictionaryTranslations, "relation", a.ObjectValue?.ToString())
                                    };
                                }

                            /* ------------------------------------------------------------
                               PERSON OBJECT REFERENCE  (Person Manager)
                             ------------------------------------------------------------ */
                            case "System_Person_Manager":
                                {
                                    // Manager is built exactly like Position, so both appear as
                                    // Person references with the same key format and the same
                                    // fallback to the composed key.
                                    return new IssuePersonsWidgetAttributeValueDto
                                    {
                                        DataType = Shared.AttributeDataType.Reference,
                                        SystemCode = def.SystemCode,
                                        Label = def.Name,

                                        ValueHorizonEntityId = a.ObjectValue,
                                        ValueKind = "Person",
                                        ValueKey = GetTranslatedValue(allDictionaryTranslations, "relation", a.ObjectValue?.ToString())
                                    };
                                }

                            /* ------------------------------------------------------------
                               DICTIONARY VALUE
                             ------------------------------------------------------------ */
                            case "System_Person_Gender":
                                // A dictionary value keeps both its type and its raw value, and
                                // ValueKey is the English translation of
                                // "<DictionaryType>_<DictionaryValue>".
                                return new IssuePersonsWidgetAttributeValueDto
                                {
                                    DataType = Shared.AttributeDataType.DictionaryValue,
                                    SystemCode = def.SystemCode,
                                    Label = def.Name,

                                    DictionaryType = def.DictionaryType,
                                    DictionaryValue = a.DictionaryValue,
                                    ValueKey = GetTranslatedValue(allDictionaryTranslations, def.DictionaryType,a.DictionaryValue)
                                };

                            /* ------------------------------------------------------------
                              DATE VALUE
                            ------------------------------------------------------------ */
                            case "System_Person_BirthDate":
                                // Birth dates keep the raw DateTime in DateTimeValue and leave
                                // Value unset, so any formatting is up to the caller. This differs
                                // from the default branch, which renders dates as text.
                                return new IssuePersonsWidgetAttributeValueDto
                                {
                                    DataType = Shared.AttributeDataType.DateTime,
                                    SystemCode = def.SystemCode,
                                    Label = def.Name,

                                    DateTimeValue = a.DateTimeValue,
                                };

                            /* ------------------------------------------------------------
                               NORMAL SCALAR VALUE
                             ------------------------------------------------------------ */
                            default:
                                // Takes the first non-null storage column in this order: object,
                                // numeric, decimal, date, nvarchar, text. Dates are rendered as
                                // yyyy-MM-dd.
                                return new IssuePersonsWidgetAttributeValueDto
                                {
                                    DataType = def.DataType,
                                    SystemCode = def.SystemCode,
                                    Label = def.Name,
                                    Value = a.ObjectValue
                                        ?.ToString()
                                        ?? a.NumericValue?.ToString()
                                        ?? a.DecimalValue?.ToString()
                                        ?? a.DateTimeValue?.ToString("yyyy-MM-dd")
                                        ?? a.NVarcharValue
                                        ?? a.TextValue
                                };
                        }
                    })
                    .ToList()
            }).ToList();

            // CanChangeStatus needs both the link to the issue and the HelpDesk/IssueStatusChange
            // permission.
            return new GetIssuePersonsWidgetQuery.GetIssuePersonsWidgetQueryResult()
            {
                Persons = personDtos,
                CanChangeStatus = isCurrentPersonAssignee && _context.HasPermission("HelpDesk", "IssueStatusChange"),
                CurrentStatusDateFrom = issue.WorkflowStep?.DateFrom,
                Phone = phone
            };

            // Builds the lookup key as "<dictionaryType>_<value>" and matches it only against
            // English entries, ignoring case in the language code.
            static string? GetTranslatedValue(
                IEnumerable<TranslationEntryEF> translations,
                string dictionatyType,
                string? attributeValue)
            {

                // Example: type "Gender" with value "F" gives "Gender_F". A null value gives
                // "Gender_", because string concatenation treats null as empty.
                var code = dictionatyType + "_" + attributeValue;
                // match EXACT dictionary entry
                var item = translations.FirstOrDefault(t =>
                       t.LanguageCode?.ToLower() == "en"
                    && t.Key?.Code == code
                   );

                // When no English entry matches, the composed key itself is returned. Because the
                // key is built by concatenation it is never null, so this never returns null.
                return item?.NeutralValue ?? code ?? null;
            }
        }

        /// <summary>
        /// Builds one block per notice relation in which the issue is either the parent or the
        /// configuration item and the other side uses the IssueNoticeWorkflow template.
        /// </summary>
        public GetIssueBlockWidgetQuery.GetIssueBlockWidgetQueryResult GetIssueBlockWidgetData(GetIssueBlockWidgetQuery dataQuery)
        {

            // Find relation between IssueNotice and Person
            var issueNoticeRelations = _context.Entities<IssueRelationEF>()
                .Include(e => e.ParentIssue)
                .Include(e => e.ConfigurationItem)
                .Where(e =>
                   (e.ParentIssue.Id == dataQuery.IssueId && e.ParentIssue.WorkflowTemplateCode == "IssueNoticeWorkflow")
                   || (e.ConfigurationItem.Id == dataQuery.IssueId && e.ConfigurationItem.WorkflowTemplateCode == "IssueNoticeWorkflow"))
                .ToList();

            // A block is added only for relations that pass the location check below, so Blocks
            // can be shorter than the list of notice relations found.
            var resultList = new List<IssueBlockWidgetDto>();

            // Each pass queries the database several times, for definitions, person ids, persons
            // and attachments, all scoped to the current relation.
            foreach (var issueNoticeRelation in issueNoticeRelations)
            {

                // Load relation attributes
                var allowedAttributesWithSystemCode = _context.Entities<Domain.Entities.CMDB.Attributes.Attribute>()
                   .Where(x => x.SystemCode == "System_IssueNotice_Location" ||
                               x.SystemCode == "System_IssueNotice_Note")
                   .Select(a => new
                   {
                       a.Id,
                       a.SystemCode,
                       a.Name,
                       a.DataType,
                       a.DictionaryType
                   })
                   .ToList();



                // Load persons related to IssueNotice
                var personIds = _context.Entities<IssueRelationEF>()
                    .Include(e => e.ConfigurationItem)
                    .Where(e => e.ParentIssue.Id == issueNoticeRelation.ParentIssue.Id && !e.ParentIssue.IsDeleted)
                    .Where(e => e.ConfigurationItem.ConfigurationItemType.Code == "Person")
                    .Select(e => e.ConfigurationItem.Id)
                    .ToList();

                // Deleted persons are dropped here, even when their relation still exists.
                var persons = _context.Entities<Person>()
                    .Where(e => personIds.Contains(e.Id) && !e.IsDeleted)
                    .ToList();

                // First name, last name and email are each read from NVarcharValue of the first
                // attribute value with the matching SystemCode. A person without one of them gets
                // null for that field.
                var personDtos = persons.Select(p => new IssueBlockWidgetPersonDto
                {

                    PersonId = p.Id,
                    FirstName = p.AttributeValues.FirstOrDefault(x => x.Definition.SystemCode == "System_Person_FirstName")?.NVarcharValue,
                    LastName = p.AttributeValues.FirstOrDefault(x => x.Definition.SystemCode == "System_Person_LastName")?.NVarcharValue,
                    Email = p.AttributeValues.FirstOrDefault(x => x.Definition.SystemCode == "System_Person_Email")?.NVarcharValue,
                }).ToList();


                //load attachment for IssueNotice relation
                var attachments = _context.Entities<Domain.Entities.Files.Attachment>()

                    .Where(x => x.IssueRelationId == issueNoticeRelation.Id && !x.IsDeleted)
                    .Include(x => x.Person)
                    .Include(x => x.File)
                    .OrderByDescending(x => x.CreatedDate)
                    .ToList();


                // The attachments were ordered newest first above, and this order is kept in the
                // output.
                var attachmentDtos = attachments.Select(a => new IssueBlockWidgetAttachmentDto
                {
                    FileId = a.File.Id,
                    AttachmentId = a.Id,
                    FileName = a.File.Name,
                    FileSize = a.File.Size,
                    ExternalUrl = a.File.ExternalUrl,
                    CreatedDate = a.CreatedDate,
                    PersonFirstName = a.Person.AttributeValues.FirstOrDefault(x => x.Definition.SystemCode == "System_Person_FirstName")?.NVarcharValue,
                    PersonLastName = a.Person.AttributeValues.FirstOrDefault(x => x.Definition.SystemCode == "System_Person_LastName")?.NVarcharValue
                }).ToList();




                // Project relation → only requested attributes
                var locationDto = issueNoticeRelation.AttributeValues
                        .Where(a => allowedAttributesWithSystemCode.Any(d => d.Id == a.AttributeId && d.SystemCode == "System_IssueNotice_Location"))
                        .Select(a =>
                        {
                            // First always finds a match here, because the Where above let through
                            // only values whose AttributeId belongs to a location definition.
                            var def = allowedAttributesWithSystemCode.First(d => d.Id == a.AttributeId);

                            return new IssueBlockWidgetLocationDto
                            {
                                DataType = Shared.AttributeDataType.String,
                                SystemCode = def.SystemCode,
                                Label = def.Name,
                                Value = a.NVarcharValue?.ToString()
                            };
                        })
                        .FirstOrDefault();


              // A relation without a location attribute produces no block at all, even if it has
              // notes, persons or attachments.
              if (locationDto == null)
                    continue;

                // The location comes from the first loaded person whose position points at this
                // relation's configuration item, taking that person's first non-null LocationId.
                locationDto.Location = persons.Where(x => x.AttributeValues.Any(y =>
                                                            y.Definition.SystemCode == "System_Person_Position"
                                                            && y.ObjectValue == issueNoticeRelation.ConfigurationItem.Id))
                                                      .Select(x => x.AttributeValues.FirstOrDefault(y =>
                                                            y.Definition.SystemCode == "System_Person_LocationId"
                                                            && y.ObjectValue != null)?.ObjectValue)
                                                      .FirstOrDefault();

                // The note is built like the location but is optional. When the relation has no
                // note value, the block is still added with Note set to null.
                var noteDto = issueNoticeRelation.AttributeValues
                        .Where(a => allowedAttributesWithSystemCode.Any(d => d.Id == a.AttributeId && d.SystemCode == "System_IssueNotice_Note"))
                        .Select(a =>
                        {
                            // First always finds a match here, because the Where above passed only
                            // note definitions.
                            var def = allowedAttributesWithSystemCode.First(d => d.Id == a.AttributeId);

                            return new IssueBlockWidgetLocationDto
                            {
                                DataType = Shared.AttributeDataType.String,
                                SystemCode = def.SystemCode,
                                Label = def.Name,
                                Value = a.NVarcharValue?.ToString()
                            };
                        })
                        .FirstOrDefault();

                // Persons are selected by the relation's parent issue, so two notice relations
                // that share a parent issue show the same person list in their blocks.
                resultList.Add(new IssueBlockWidgetDto()
                {
                    Location = locationDto,
                    Note = noteDto,

                    Attachments = attachmentDtos,
                    Persons = personDtos,
                });

            }


            // An issue with no qualifying notice relation returns an empty Blocks list, not null.
            return new GetIssueBlockWidgetQuery.GetIssueBlockWidgetQueryResult()
            {
                Blocks = resultList,
            };


        }

        /// <summary>
        /// Builds per-status durations for one day. It starts at midnight of the requested moment
        /// and ends at that moment.
        /// </summary>
        public IssueStatusStatisticViewDto GetIssueStatusStatisticView(GetIssueStatusStatisticViewWidgetDataQuery dataQuery)
        {

            // Keeps the date of TimeInterval and resets its clock to 00:00:00, so the window
            // always begins at the start of that day.
            var startPoint = dataQuery.TimeInterval.SetTime(new TimeOnly(0, 0, 0));
            // endPoint is the requested moment itself. Example: a request for 14:30 gives a window
            // from 00:00 to 14:30 of that day.
            var endPoint = dataQuery.TimeInterval;

            // Only steps that began inside the window count. A step is kept when it is still open
            // (DateTo null) or when it ends after it began, judged first by date and then
            // by time of day.
            var issueWorkflowSteps = _context.Entities<WorkflowStepEF>()
             .Where(e => e.DateFrom >= startPoint && e.DateFrom <= endPoint)
                .Where(e =>
                        e.DateTo == null ||
                        e.DateTo.Value.Date > e.DateFrom.Date ||
                        (
                            e.DateTo.Value.Date == e.DateFrom.Date &&
                            e.DateTo.Value.TimeOfDay > e.DateFrom.TimeOfDay
                        )
                    )
               .ToList();


            // Groups by the Code and Name pair, so two steps with the same code but different
            // names form separate rows.
            var result = issueWorkflowSteps
               .GroupBy(e => new
               {
                   e.Code,
                   e.Name
               })
              .Select(g => new IssueStatusStatisticWidgetDto
               {
                   StatusCode = g.Key.Code,
                   Status = g.Key.Name,
                   Time = g.Sum(x =>
                       (int)((x.DateTo ?? endPoint) - x.DateFrom).TotalMinutes + 1),
                   Percentage = 0   
               })
               .ToList();

            // Each row's Time is the sum, over its steps, of whole minutes plus one, and an open
            // step runs until endPoint. Example: a step from 14:00 to 14:30:30 lasts 30.5 minutes,
            // the int cast truncates this to 30, and adding 1 gives 31. A step that starts and
            // ends within the same minute still counts as 1.
            int sum = result.Sum(x => x.Time);

            // Percentage is a fraction from 0 to 1, not a value out of 100. Example: 31 of 124
            // minutes gives 0.25. With no steps the list is empty, so the division never runs.
            result.ForEach(x => x.Percentage = x.Time * 1d / sum);

            // StartPoint and EndPoint return the window that was actually used, including the
            // midnight start computed above.
            return new IssueStatusStatisticViewDto()
            {
                EndPoint = endPoint,
                StartPoint = startPoint,
                StatusStatistic = result
            };
        }

        /// <summary>
        /// An empty or null list of attribute ids returns an empty list without querying.
        /// </summary>
        public List<IssueWidgetDto> GetIssueWidgetData(Guid issueId, List<Guid> allowedAttributesWithSystemCode)
        {
            if (allowedAttributesWithSystemCode == null || allowedAttributesWithSystemCode.Count() == 0)
                return new();


            // When the issue is not found, formId takes its default value, and the attribute query
            // then matches nothing.
            var formId = _context.Entities<Issue>()
                                 .Where(x => x.Id == issueId)
                                 .Select(x => x.Form.Id)
                                 .SingleOrDefault();


            // A form attribute is kept only if it is both placed on the issue's form and listed in
            // the argument. Index is carried along, but the result is not sorted by it in this
            // method.
            var attrs = _context.Entities<FormAttributeOrderIndex>()
                                .Where(x => x.FormId == formId)
                                .Select(x => new
                                {
                                    Attribute = x.Attribute,
                                    AttributeId = x.Attribute.Id,
                                    SystemCode = x.Attribute.SystemCode,
                                    DictionaryType = x.Attribute.DictionaryType,
                                    AttributeName = x.Attribute.Name,
                                    DataType = x.Attribute.DataType,
                                    Index = x.Index
                                })
                                .Where(x => allowedAttributesWithSystemCode.Contains(x.AttributeId))
                                .ToList();


            // Collects values from relations on either side of the issue, provided the relation's
            // type id matches the given id.
            var attrValues = _context.Entities<IssueRelationEF>()
                                     .Where(x => (x.ParentId == issueId && x.ConfigurationItem.ConfigurationItemTypeId.ToString() == "087e2f45-299c-41f7-9cc0-9a0058000020") ||
                                                  (x.ConfigurationItemId == issueId && x.ConfigurationItemTypeId.ToString() == "087e2f45-299c-41f7-9cc0-9a0058000020"))
                                     .SelectMany(e => e.AttributeValues
                                                       .Select(a => new AttributeValues_
                                                       {
                                                           OptionId = a.OptionValue.Id,
                                                           AttributeId = a.AttributeId,
                                                           DefinitionId = a.DefinitionId,
                                                           NumericValue = a.NumericValue,
                                                           DecimalValue = a.DecimalValue,
                                                           TextValue = a.TextValue,
                                                           NVarcharValue = a.NVarcharValue,
                                                           DateTimeValue = a.DateTimeValue,
                                                           ObjectValue = a.ObjectValue,
                                                           DictionaryValue = a.DictionaryValue
                                                       }))
                                     .ToList();

            // Values are processed in query order. Each one either extends an existing widget
            // entry or adds a new one through AddItemToWidget, so the order of the result follows
            // the order of first appearance.
            var result = new List<IssueWidgetDto>();

            foreach (var item in attrValues)
            {
                // Starts as true, so every value that is not a dictionary value, or has no known
                // definition, is passed on to AddItemToWidget.
                var insertItem = true;

                // For dictionary attributes a value is skipped when the last widget item with the
                // same label already lists that dictionary value. This stops the same option being
                // added twice.
                if (item.DefinitionId != null && item.DefinitionId != Guid.Empty && attrs.Any(x => x.Attribute.Id == item.DefinitionId))
                {
                    // First cannot fail here, because the Any in the condition already found this
                    // definition.
                    var attr = attrs.Where(x => x.Attribute.Id == item.DefinitionId).First();
                    switch (attr.DataType)
                    {
                        case AttributeDataType.DictionaryValue:
                            var existDictItem = result.Where(x => x.Items.Any(y => y.Label == attr.AttributeName)).Any();
                            if (existDictItem)
                            {
                                var existingItem = result.Where(x => x.Items.Any(y => y.Label == attr.AttributeName)).First();
                                // Only the last item with that label is checked. A value listed in
                                // an earlier item of the same entry is not seen by this test.
                                var dataValues = existingItem.Items.Where(x => x.Label == attr.AttributeName).Last().DataValues.Select(x => x.Value).ToList();
                                if (dataValues.Contains(item.DictionaryValue))
                                    insertItem = false;
                            }
                            break;
                        default: break;
                    }
                }
                if (insertItem)
                {
                    // attrs is passed as a list of dynamic so that AddItemToWidget can read the
                    // members of the anonymous type. The binding happens at run time, so a
                    // misspelled member name fails only when that line runs.
                    AddItemToWidget(result, item, attrs.ToList<dynamic>());
                }
            }

            return result;
        }

        /// <summary>
        /// Adds one attribute value to the widget list. Values sharing a label, and for
        /// dictionaries the same key, are appended to the existing entry instead of creating a new
        /// one.
        /// </summary>
        private void AddItemToWidget(List<IssueWidgetDto> widgetDtos, AttributeValues_ item, List<dynamic> attributes)
        {
            // relationValue refers to the caller's list itself, so every Add below changes the
            // list that GetIssueWidgetData returns.
            var relationValue = widgetDtos;

            // A value without a DefinitionId is looked up as Guid.Empty. When no loaded attribute
            // has that id, the method adds nothing.
            var itemDefinitionId = item.DefinitionId ?? Guid.Empty;

            if (attributes.Any(x => x.Attribute.Id == itemDefinitionId))
            {
                // First is safe after the Any above. relationValueItem is dynamic, so DataType,
                // AttributeName, SystemCode and DictionaryType are resolved at run time.
                var relationValueItem = attributes.Where(x => x.Attribute.Id == itemDefinitionId).First();

                // The dynamic DataType is compared with the enum case at run time. Every type
                // other than DictionaryValue goes to the default branch.
                switch (relationValueItem.DataType)
                {
                    case AttributeDataType.DictionaryValue:
                        // A dictionary attribute that has a stored value builds or extends a
                        // three-level entry. One without a value is handled as a plain text row
                        // further down.
                        if (item.DictionaryValue != null)
                        {
                            // An existing entry is reused when its label is the attribute name and
                            // one of its inner items has a Key equal to the stored
                            // DictionaryValue.
                            var existingString = relationValue.Where(x => x.Label == relationValueItem.AttributeName && x.Items.Any(y => y.Key == item.DictionaryValue)).Any();
                            if (existingString)
                            {
                                // All runs Values.Add on each matching entry and stops at the
                                // first Add that returns false. What is appended is the
                                // NVarcharValue, not the dictionary value.
                                relationValue.Where(x => x.Label == relationValueItem.AttributeName && x.Items.Any(y => y.Key == item.DictionaryValue)).All(y => y.Values.Add(item.NVarcharValue));
                            }
                            else
                            {
                                // Example: DictionaryType "Status" with value "Open" gives the
                                // code "Status_Open", and that exact code must exist among the
                                // dictionary values.
                                string dictionaryValueCode = relationValueItem.DictionaryType + "_" + item.DictionaryValue;
                                // First throws when no dictionary value has the composed
                                // "<DictionaryType>_<value>" code, so every stored dictionary
                                // value needs a matching entry.
                                var relationValueDictValue = _context.Entities<Domain.Entities.CMDB.Attributes.DictionaryValue>().Where(x => x.Code == dictionaryValueCode).First();

                                // Builds a three-level entry: the attribute row, then the
                                // dictionary option (keyed by its id), then a text row holding the
                                // value.
                                var IssueWidget = new IssueWidgetDto(
                                    kind: "Working Order 2",
                                    supportedView: "InfoRow",
                                    label: (string)relationValueItem.AttributeName,
                                    systemCode: (string)relationValueItem.SystemCode,
                                    dataValues:
                                    [
                                        new DataValueString(relationValueDictValue.Code)
                                    ],
                                    items:
                                    [
                                        new IssueWidgetDto(
                                            kind: "Working Order 2",
                                            supportedView: "None",
                                            key: $"{relationValueDictValue.Id}",
                                            label: relationValueDictValue.Code,
                                            dataValues:
                                            [
                                                new DataValueString(item.DictionaryValue)
                                            ],
                                            items:
                                            [
                                                new IssueWidgetDto(
                                                    kind: "Working Order 2",
                                                    supportedView: "TextRow",
                                                    label: (string)relationValueItem.AttributeName,
                                                    systemCode: (string)relationValueItem.SystemCode,
                                                    values:
                                                    [
                                                        item.NVarcharValue
                                                    ])
                                            ])
                                    ]);

                                // The new entry is added at the end, so later values with the same
                                // label and key extend it instead of creating a duplicate.
                                relationValue.Add(IssueWidget);
                            }
                        }
                        else
                        {
                            // Without a dictionary value, entries are matched by label alone, so
                            // all values of one attribute collect in a single text row.
                            var existingString = relationValue.Where(x => x.Label == relationValueItem.AttributeName).Any();
                            if (existingString)
                            {
                                // Appends the NVarcharValue to every entry with this label. As
                                // above, All stops at the first Add that returns false.
                                relationValue.Where(x => x.Label == relationValueItem.AttributeName).All(y => y.Values.Add(item.NVarcharValue));
                            }
                            else
                            {
                                // The first value for this label starts a text row holding just
                                // that NVarcharValue.
                                var IssueWidget = new IssueWidgetDto(
                                    kind: "Working Order 2",
                                    supportedView: "TextRow",
                                    label: (string)relationValueItem.AttributeName,
                                    systemCode: (string)relationValueItem.SystemCode,
                                    values:
                                    [
                                        item.NVarcharValue
                                    ]);

                                relationValue.Add(IssueWidget);
                            }
                        }
                        break;
                    // Types other than DictionaryValue mirror the dictionary branch. When a new
                    // row is created, it holds the result of generator.GetValue for the data type
                    // and the decimal, text and nvarchar columns, turned into a string, or null if
                    // that result is null.
                    default:
                        // Even for a type other than DictionaryValue, a stored DictionaryValue
                        // still produces the nested dictionary entry.
                        if (item.DictionaryValue != null)
                        {
                            var existingString = relationValue.Where(x => x.Label == relationValueItem.AttributeName && x.Items.Any(y => y.Key == item.DictionaryValue)).Any();
                            if (existingString)
                            {
                                // When an entry is reused here, only the NVarcharValue is
                                // appended, not the generator value used when the entry is
                                // created.
                                relationValue.Where(x => x.Label == relationValueItem.AttributeName && x.Items.Any(y => y.Key == item.DictionaryValue)).All(y => y.Values.Add(item.NVarcharValue));
                            }
                            else
                            {
                                // Builds the same "<DictionaryType>_<value>" code as the
                                // dictionary branch, for example "Status_Open".
                                string dictionaryValueCode = relationValueItem.DictionaryType + "_" + item.DictionaryValue;
                                // Same lookup rule as the dictionary case: a missing
                                // "<DictionaryType>_<value>" code throws.
                                var k = _context.Entities<Domain.Entities.CMDB.Attributes.DictionaryValue>()
                                                .Where(x => x.Code == dictionaryValueCode)
                                                .First();

                                // The layout matches the dictionary branch. The outer row carries
                                // the dictionary code, the middle row is keyed by the dictionary
                                // value's id, and the inner text row holds the converted value.
                                var IssueWidget = new IssueWidgetDto(
                                    kind: "Working Order 2",
                                    supportedView: "InfoRow",
                                    label: (string)relationValueItem.AttributeName,
                                    systemCode: (string)relationValueItem.SystemCode,
                                    dataValues:
                                    [
                                        new DataValueString(k.Code)
                                    ],
                                    items:
                                    [
                                        new IssueWidgetDto(
                                            kind: "Working Order 2",
                                            supportedView: "None",
                                            key: $"{k.Id}",
                                            label: k.Code,
                                            dataValues:
                                            [
                                                new DataValueString(item.DictionaryValue)
                                            ],
                                            items:
                                            [
                                                new IssueWidgetDto(
                                                    kind: "Working Order 2",
                                                    supportedView: "TextRow",
                                                    label: (string)relationValueItem.AttributeName,
                                                    systemCode: (string)relationValueItem.SystemCode,
                                                    values:
                                                    [
                                                        generator.GetValue(relationValueItem.DataType,item.DecimalValue,item.TextValue,item.NVarcharValue)?.ToString()
                                                    ])
                                            ])
                                    ]);

                                relationValue.Add(IssueWidget);
                            }
                        }
                        else
                        {
                            // Plain values collect in one text row per label, and each is
                            // converted through generator.GetValue before it is added.
                            var existingString = relationValue.Where(x => x.Label == relationValueItem.AttributeName).Any();
                            if (existingString)
                            {
                                // Every entry with this label receives the converted value. A null
                                // result from the generator is added as null.
                                relationValue.Where(x => x.Label == relationValueItem.AttributeName).All(y => y.Values.Add(generator.GetValue(relationValueItem.DataType, item.DecimalValue, item.TextValue, item.NVarcharValue)?.ToString()));
                            }
                            else
                            {
                                // The first value for this label starts the text row.
                                var IssueWidget = new IssueWidgetDto(
                                    kind: "Working Order 2",
                                    supportedView: "TextRow",
                                    label: (string)relationValueItem.AttributeName,
                                    systemCode: (string)relationValueItem.SystemCode,
                                    values:
                                    [
                                        generator.GetValue(relationValueItem.DataType, item.DecimalValue, item.TextValue, item.NVarcharValue)?.ToString()
                                    ]);

                                relationValue.Add(IssueWidget);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Projects one issue into a tabler entry with only Id, IssueNumber and Subject filled. An
        /// unknown id gives an empty list.
        /// </summary>
        public List<IssueCenterTablerDto.IssueCenterTablerEntryDto> GetIssueCompareCenterView(IssueCenterTablerDto.IssueCenterDataSourceCompareDto issueCenterDataSourceDataDto, Guid issueId)
        {

            // The projection runs in SQL, so only these three columns are read.
            var data = _context.Entities<Issue>()
              .Where(x => x.Id == issueId)
              .Select(e => new IssueCenterTablerDto.IssueCenterTablerEntryDto()
              {
                  Id = e.Id,

                  IssueNumber = e.IssueNumber,

                  Subject = e.Subject,


              })
              .ToList();

            return data;
        }

        /// <summary>
        /// Returns null instead of an empty list for an empty id. FromSql turns the interpolated id
        /// into a SQL parameter.
        /// </summary>
        public List<WorkflowStepEF> GetIssueWorkFlow(Guid issueId)
        {
            // Checked before the database call, so an empty id never reaches the stored procedure.
            if (issueId == Guid.Empty)
                return null;
            // EF materializes each row of the procedure's result set as a WorkflowStepEF, so the
            // result set must supply that entity's columns.
            return _context.Entities<WorkflowStepEF>().FromSql($"EXEC sp_AggregateIssueWorkflowStepHistory {issueId}").ToList();
        }
        /// <summary>
        /// Builds the access comparison for one person against one issue. Without a non-empty
        /// personId, only empty lists and HasAnyAccess = false are returned.
        /// </summary>
        public Pelbefen.Web.DTO.HelpDesk.Issue.AccessPermissionCompareDto GetCompareAccessPermission(Guid? personId, Guid issueId)
        {
            // Loads every issue relation, without a filter, and maps each one into a domain
            // IssueRelation in memory. Only ParentIssue, ConfigurationItem and Id are copied.
            var relationEF = _context.Entities<IssueRelationEF>()
             .Include(e => e.ParentIssue)
             .Include(e => e.ConfigurationItem).ToList()
             .Select(e => new Pelbefen.Domain.Entities.HelpDesk.IssueRelation()
             {
                 ParentIssue = Mapper.Map<Pelbefen.Domain.Entities.HelpDdesk.Issue>(e.ParentIssue),
                 ConfigurationItem = Mapper.Map<Pelbefen.Domain.Entities.CMDB.CI.ConfigurationItem>(e.ConfigurationItem),
                 Id = e.Id
             })
             .ToList();

            // All permissions are loaded and mapped the same way. The filters by
            // ConfigurationItemId below then run in memory on this list.
            var permisionEF = _context.Entities<IssuePermissionEF>().Include(e => e.Issue)
                .Include(e => e.ConfigurationItem).ToList()
                .Select(e => new Domain.Entities.HelpDdesk.IssuePermission()
                {
                    Issue = Mapper.Map<Pelbefen.Domain.Entities.HelpDdesk.Issue>(e.Issue),
                    ConfigurationItem = Mapper.Map<Pelbefen.Domain.Entities.CMDB.CI.ConfigurationItem>(e.ConfigurationItem),
                    Id = e.Id
                }).ToList();

            // These defaults are what the caller gets when personId is null or empty, because
            // everything else happens inside the branch below.
            var result = new Pelbefen.Web.DTO.HelpDesk.Issue.AccessPermissionCompareDto();
            result.ConfigurationItems = new();
            result.Persons = new();
            result.MyAccess = new();
            result.HasAnyAccess = false;
            // All queries below run only for a real person id.
            if (personId.HasValue && personId != Guid.Empty)
            {
                // Organisation items are matched by comparing the type id as text with the
                // constant. HasMemeberAccessToObject first keeps the permissions whose
                // ConfigurationItemId equals personId, then tests e.Id against them, so it is true
                // only when e.Id equals personId and such a permission exists. Label is looked up
                // with a separate query for each item.
                result.ConfigurationItems = _context.Entities<ConfigurationItemEF>()
              .Where(e => e.ConfigurationItemTypeId.ToString() == AccessRightsTypeIds.ORGANIZATION_CONFIGURATION_ITEM_TYPE_ID).ToList()
              .Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.AccessPermissionCompareCIDto()
              {
                  ConfigurationItemId = e.Id,
                  Code = null,
                  Label = _context.Entities<TranslationEntryEF>().Where(l => l.Id == e.Label.Id && l.LanguageCode == _context.UserLanguage).FirstOrDefault()?.NeutralValue,
                  Entries = e.Entries.Where(l => l.LanguageCode == _context.UserLanguage).FirstOrDefault()?.NeutralValue,
                  HasMemeberAccessToObject = permisionEF
                  .Where(x => x.ConfigurationItemId == personId)
                  .Select(x => x.ConfigurationItemId)
                  .ToList()
                  .Contains(e.Id)
              }).Distinct().ToList();

                foreach (var item in result.ConfigurationItems)
                {
                    // Both suggestion lists are reset before they are filled, so an item never
                    // keeps entries from an earlier pass.
                    item.RelationItemSuggestion = new();
                    item.AttributeValuesSuggestion = new();

                    // Collects the attribute values of the in-memory relations whose configuration
                    // item is this organisation item.
                    var correspondingRelation = relationEF.Where(e => e.ConfigurationItem.Id == item.ConfigurationItemId).SelectMany(e => e.AttributeValues).ToList();
                    // Takes this issue's relation attribute values whose definition is in
                    // SUGGESTION_ATTRIBUTES and joins them to dictionary values with the same
                    // IsDeleted flag and an equal TextValue or NumericValue. The result is
                    // translated to the user's language and ordered by Key. Nothing in this query
                    // depends on the item, so every item gets the same list.
                    var relationAttributesSuggestion = _context.Entities<AttributeValueEF<IssueRelationEF>>()
                        .Include(e => e.Value)
                        .Include(e => e.Instance)
                        .Where(e => e.Instance.ParentIssue.Id == issueId && !e.Instance.ParentIssue.IsDeleted &&
                        AccessRightsTypeIds.SUGGESTION_ATTRIBUTES.Contains(e.DefinitionId))
                        .SelectMany(e => _context.Entities<DictionaryValueEF>().Where(x => x.IsDeleted == e.IsDeleted && x.TextValue == e.TextValue ||
                            x.IsDeleted == e.IsDeleted && x.NumericValue == e.NumericValue))
                        .TranslateTo(_context.UserLanguage)
                        .OrderBy(e => e.Key)
                        .LinqToList();
                    // A label counts as suggested when exactly two matching entries share it.
                    item.AttributeValuesSuggestion = relationAttributesSuggestion.Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.IssueCompareDictionaryValueSuggetstionDto()
                    {
                        Label = e.NeutralValue,
                        Value = e.Key == "Agree" ? true : false,
                        IsSuggested = relationAttributesSuggestion.Where(x => x.NeutralValue == e.NeutralValue).Count() == 2
                    }).ToList();


                    // The delegates take dynamic arguments, so UserAttributeEF, AttributeValue and
                    // Id are checked only when a delegate is invoked.
                    var conditions = new List<Func<dynamic, dynamic, bool>>()
                    {
                    (relation, currentRelationValue) =>  relation != null && (relation.UserAttributeEF == null
                                    ? false
                                    : relation.UserAttributeEF.AttributeValue == currentRelationValue.Id)
                    };
                    // One suggestion per relation value with a suggestion definition. Value is
                    // true only for the dictionary value "Agree", and ConditionFeed compares a
                    // relation's user attribute value with this dictionary value.
                    item.RelationItemSuggestion = correspondingRelation
                    .Where(e => AccessRightsTypeIds.SUGGESTION_ATTRIBUTES.Contains(e.DefinitionId))
                    .Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.IssueCompareSuggetstionDto<bool>()
                    {
                        Value = e.DictionaryValue == "Agree" ? true : false,
                        ConditionFeed = (dynamic relation) =>
                        {
                            // A null relation never matches.
                            if (relation == null) return false;
                            else
                            {
                                return relation.UserAttributeEF == null
                                    ? false
                                    : relation.UserAttributeEF.AttributeValue == e.DictionaryValue;
                            }
                        },
                        ConditionColleations = conditions
                    })
                    .ToList();


                }

                // Person items are found by the person-organisation type id compared as text.
                // Distinct runs on the entities before they are loaded and projected.
                result.Persons = _context.Entities<ConfigurationItemEF>()
               .Where(e => e.ConfigurationItemTypeId.ToString() == AccessRightsTypeIds.PERSON_ORGANIZATION_CONFIGURATION_ITEM_TYPE_ID)
               .Distinct().ToList()
               .Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.AccessPermissionComparePersonDto()
               {
                   PersonId = e.Id,
                   Code = null,
                   Label = _context.Entities<TranslationEntryEF>().Where(l => l.Id == e.Label.Id && l.LanguageCode == _context.UserLanguage).FirstOrDefault()?.NeutralValue,
                   Entries = e.Entries.Where(l => l.LanguageCode == _context.UserLanguage).FirstOrDefault()?.NeutralValue,
                   HasMemeberAccessToObject = permisionEF
                   .Where(x => x.ConfigurationItemId == personId)
                   .Select(x => x.ConfigurationItemId)
                   .ToList()
                   .Contains(e.Id)
               }).LinqToList();

                // Each person item is filled the same way as the organisation items, except that
                // its relation values come from configuration item relations of the suggestion
                // type.
                foreach (var item in result.Persons)
                {
                    item.RelationItemSuggestion = new();
                    item.AttributeValuesSuggestion = new();

                    // Selects the suggestion-type relations from the issue to this person item,
                    // and from these the attribute values used for the suggestions and the current
                    // choice.
                    var correspondingRelation = _context.Entities<ConfigurationItemRelationEF>().Where(e => e.ParentConfigurationItem.Id == issueId && e.ChildConfigurationItemId == item.Id &&
                        e.ChildConfigurationItem.ConfigurationItemTypeId.ToString() == AccessRightsTypeIds.PERSON_ORGANIZATION_CONFIGURATION_ITEM_TYPE_ID &&
                        e.RelationTypeId.ToString() == AccessRightsTypeIds.SCI_SUGGESTION_RELATION_TYPE_ID)
                        .SelectMany(e => e.AttributeValues)
                        .LinqToList();

                    // This is the same item-independent suggestion query as for organisation
                    // items, repeated for every person.
                    var relationAttributesSuggestion = _context.Entities<AttributeValueEF<IssueRelationEF>>()
                        .Include(e => e.Value)
                        .Include(e => e.Instance)
                        .Where(e => e.Instance.ParentIssue.Id == issueId && !e.Instance.ParentIssue.IsDeleted &&
                        AccessRightsTypeIds.SUGGESTION_ATTRIBUTES.Contains(e.DefinitionId))
                        .SelectMany(e => _context.Entities<DictionaryValueEF>().Where(x => x.IsDeleted == e.IsDeleted && x.TextValue == e.TextValue ||
                            x.IsDeleted == e.IsDeleted && x.NumericValue == e.NumericValue))
                        .TranslateTo(_context.UserLanguage)
                        .OrderBy(e => e.Key)
                        .LinqToList();
                    // IsSuggested is counted over the whole list. Example: labels A, A, B mark
                    // both A entries as suggested and B as not.
                    item.AttributeValuesSuggestion = relationAttributesSuggestion.Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.IssueCompareDictionaryValueSuggetstionDto()
                    {
                        Label = e.NeutralValue,
                        Value = e.Key == "Agree" ? true : false,
                        IsSuggested = relationAttributesSuggestion.Where(x => x.NeutralValue == e.NeutralValue).Count() == 2
                    })
                        .ToList();

                    var conditions = new List<Func<dynamic, dynamic, bool>>()
                    {
                    (relation, currentRelationValue) => relation != null && (relation.UserAttributeEF == null
                                    ? false
                                    : relation.UserAttributeEF.AttributeValue == currentRelationValue.Id)
                    };

                    // Built like the organisation suggestions: Value is true only for "Agree", and
                    // a null relation or a null user attribute gives false.
                    item.RelationItemSuggestion = correspondingRelation
                        .Where(e => AccessRightsTypeIds.SUGGESTION_ATTRIBUTES.Contains(e.DefinitionId))
                        .Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.IssueCompareSuggetstionDto<bool>
                        {
                            Value = e.DictionaryValue == "Agree" ? true : false,
                            ConditionFeed = (dynamic relation) =>
                            {
                                if (relation == null) return false;
                                else
                                {
                                    return (relation.UserAttributeEF == null
                                        ? false
                                        : relation.UserAttributeEF.AttributeValue == e.DictionaryValue);
                                }
                            },
                            ConditionColleations = conditions
                        })
                    .ToList();

                    // Only values on personId's own relation set CurrentChosenAccess, and Value is
                    // true for "Approve". The ?? keeps a value found for an earlier person when
                    // this person yields none.
                    result.CurrentChosenAccess = correspondingRelation
                        .Where(x => x.ConfigurationItemRelation.ChildConfigurationItem.Id == personId)
                        .Select(x => new Pelbefen.Web.DTO.HelpDesk.Issue.IssueCompareSuggetstionDto<bool>()
                        {
                            Value = x.DictionaryValue == "Approve" ? true : false,
                            ConditionFeed = (dynamic x) =>
                            {
                                // This ConditionFeed tests only for null. Any non-null argument
                                // returns true.
                                if (x == null) return false;
                                else
                                {
                                    return true;
                                }
                            }
                        }).FirstOrDefault() ?? result.CurrentChosenAccess;

                }

                // Keyed by configuration item id, so ToDictionary throws if the person has more
                // than one live relation to the issue.
                result.Relations = _context.Entities<IssueRelationEF>()
                    .Include(e => e.ConfigurationItem)
                    .Include(e => e.ParentIssue)
                    .Where(e => e.ConfigurationItem.Id == personId && e.ParentIssue.Id == issueId &&
                    !e.ConfigurationItem.IsDeleted &&
                    !e.ParentIssue.IsDeleted)
                    .ToList().ToDictionary(
                            x => x.ConfigurationItem.Id,
                            x => new Pelbefen.Web.DTO.HelpDesk.Issue.HasPermisionToEditRelation()
                            {
                                CanEdit = AttributeValueEF<IssueRelationEF>.Query(_context)
                            .Where(x => x.DefinitionId == AccessRightsTypeIds.IS_APPLICATION_MANAGER || x.DefinitionId == AccessRightsTypeIds.IS_PERMISION_MANAGER)
                            .Where(r => r.LongValue == 1).Any(xx => xx.InstanceId == x.Id),
                                RelationId = x.Id
                            });


                // Access is granted only when an editable relation exists and personId is a
                // person-type configuration item.
                if (result.Relations != null && result.Relations.Count() > 0
                    && result.Relations.Any(e => e.Value.CanEdit &&
                        _context.Entities<ConfigurationItemEF>()
                        .Where(e => e.ConfigurationItemTypeId.ToString() == AccessRightsTypeIds.PERSON_ORGANIZATION_CONFIGURATION_ITEM_TYPE_ID)
                        .Where(x => x.Id == personId)
                        .Any()))
                    result.HasAnyAccess = true;



            }

            // When personId is set, the result holds every organisation and person item with its
            // suggestions, the relation map and the computed HasAnyAccess flag.
            return result;
        }

        /// <summary>
        /// Uses the same construction as the access comparison, but the relation query is also
        /// filtered directly by ParentIssueId.
        /// </summary>
        public Pelbefen.Web.DTO.HelpDesk.Issue.AccessPermissionCompareDto GetPersonAccessPermission(Guid? personId, Guid issueId)
        {
            // As in the comparison, every issue relation is loaded and mapped in memory, whichever
            // issue it belongs to.
            var relationEF = _context.Entities<IssueRelationEF>()
             .Include(e => e.ParentIssue)
             .Include(e => e.ConfigurationItem).ToList()
             .Select(e => new Pelbefen.Domain.Entities.HelpDesk.IssueRelation()
             {
                 ParentIssue = Mapper.Map<Pelbefen.Domain.Entities.HelpDdesk.Issue>(e.ParentIssue),
                 ConfigurationItem = Mapper.Map<Pelbefen.Domain.Entities.CMDB.CI.ConfigurationItem>(e.ConfigurationItem),
                 Id = e.Id
             })
             .ToList();

            // All permissions are loaded again. Only entries whose ConfigurationItemId equals
            // personId feed the membership flags below.
            var permisionEF = _context.Entities<IssuePermissionEF>().Include(e => e.Issue)
                .Include(e => e.ConfigurationItem).ToList()
                .Select(e => new Domain.Entities.HelpDdesk.IssuePermission()
                {
                    Issue = Mapper.Map<Pelbefen.Domain.Entities.HelpDdesk.Issue>(e.Issue),
                    ConfigurationItem = Mapper.Map<Pelbefen.Domain.Entities.CMDB.CI.ConfigurationItem>(e.ConfigurationItem),
                    Id = e.Id
                }).ToList();

            // The empty defaults are returned unchanged for a null or empty personId.
            var result = new Pelbefen.Web.DTO.HelpDesk.Issue.AccessPermissionCompareDto();
            result.ConfigurationItems = new();
            result.Persons = new();
            result.MyAccess = new();
            result.HasAnyAccess = false;
            if (personId.HasValue && personId != Guid.Empty)
            {

                // Looks for a permission-manager flag, a LongValue of 1, on the relation from the
                // issue to the person. The first match or null is stored.
                var personRelationAttVal = AttributeValueEF<ConfigurationItemRelationEF>.Query(_context).Where(x => x.DefinitionId == AccessRightsTypeIds.IS_PERMISION_MANAGER)
                .Where(r => r.LongValue == 1)
                .Where(x => x.Instance.ParentConfigurationItem.Id == issueId && x.Instance.ChildConfigurationItemId == personId)
                .FirstOrDefault();


                // Organisation items get the same membership test as in the comparison. The flag
                // is true only for the item whose id equals personId, and only if that person has
                // a permission.
                result.ConfigurationItems = _context.Entities<ConfigurationItemEF>()
              .Where(e => e.ConfigurationItemTypeId.ToString() == AccessRightsTypeIds.ORGANIZATION_CONFIGURATION_ITEM_TYPE_ID).ToList()
              .Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.AccessPermissionCompareCIDto()
              {
                  ConfigurationItemId = e.Id,
                  Code = null,
                  Label = _context.Entities<TranslationEntryEF>().Where(l => l.Id == e.Label.Id && l.LanguageCode == _context.UserLanguage).FirstOrDefault()?.NeutralValue,
                  Entries = e.Entries.Where(l => l.LanguageCode == _context.UserLanguage).FirstOrDefault()?.NeutralValue,
                  HasMemeberAccessToObject = permisionEF
                  .Where(x => x.ConfigurationItemId == personId)
                  .Select(x => x.ConfigurationItemId)
                  .ToList()
                  .Contains(e.Id)
              }).Distinct().ToList();

                // Every organisation item receives the same shared suggestion list together with
                // its own relation suggestions.
                foreach (var item in result.ConfigurationItems)
                {
                    item.RelationItemSuggestion = new();
                    item.AttributeValuesSuggestion = new();

                    // Attributes from Relation
                    var correspondingRelation = relationEF.Where(e => e.ConfigurationItem.Id == item.ConfigurationItemId).SelectMany(e => e.AttributeValues).ToList();
                    // The query depends only on issueId, so it returns the same rows for every
                    // organisation item.
                    var relationAttributesSuggestion = _context.Entities<AttributeValueEF<IssueRelationEF>>()
                        .Include(e => e.Value)
                        .Include(e => e.Instance)
                        .Where(e => e.Instance.ParentIssue.Id == issueId && !e.Instance.ParentIssue.IsDeleted &&
                        AccessRightsTypeIds.SUGGESTION_ATTRIBUTES.Contains(e.DefinitionId))
                        .SelectMany(e => _context.Entities<DictionaryValueEF>().Where(x => x.IsDeleted == e.IsDeleted && x.TextValue == e.TextValue ||
                            x.IsDeleted == e.IsDeleted && x.NumericValue == e.NumericValue))
                        .TranslateTo(_context.UserLanguage)
                        .OrderBy(e => e.Key)
                        .LinqToList();

                    // A label is marked as suggested when exactly two entries in the shared list
                    // carry it. Example: three entries with the same label are not marked.
                    item.AttributeValuesSuggestion = relationAttributesSuggestion.Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.IssueCompareDictionaryValueSuggetstionDto()
                    {
                        Label = e.NeutralValue,
                        Value = e.Key == "Agree" ? true : false,
                        IsSuggested = relationAttributesSuggestion.Where(x => x.NeutralValue == e.NeutralValue).Count() == 2
                    }).ToList();


                    var conditions = new List<Func<dynamic, dynamic, bool>>()
                    {
                    (relation, currentRelationValue) => relation != null && (relation.UserAttributeEF == null
                                    ? false
                                    : relation.UserAttributeEF.AttributeValue == currentRelationValue.Id)
                    };
                    // Value is true only for "Agree". ConditionFeed compares a relation's user
                    // attribute value with the stored dictionary value at run time.
                    item.RelationItemSuggestion = correspondingRelation
                    .Where(e => AccessRightsTypeIds.SUGGESTION_ATTRIBUTES.Contains(e.DefinitionId))
                    .Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.IssueCompareSuggetstionDto<bool>()
                    {
                        Value = e.DictionaryValue == "Agree" ? true : false,
                        ConditionFeed = (dynamic relation) =>
                        {
                            if (relation == null) return false;
                            else
                            {
                                return relation.UserAttributeEF == null
                                    ? false
                                    : relation.UserAttributeEF.AttributeValue == e.DictionaryValue;
                            }
                        },
                        ConditionColleations = conditions
                    })
                    .ToList();


                }

                // The person list is built exactly as in the comparison, with the same per-item
                // Label lookup in the user's language.
                result.Persons = _context.Entities<ConfigurationItemEF>()
               .Where(e => e.ConfigurationItemTypeId.ToString() == AccessRightsTypeIds.PERSON_ORGANIZATION_CONFIGURATION_ITEM_TYPE_ID)
               .Distinct().ToList()
               .Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.AccessPermissionComparePersonDto()
               {
                   PersonId = e.Id,
                   Code = null,
                   Label = _context.Entities<TranslationEntryEF>().Where(l => l.Id == e.Label.Id && l.LanguageCode == _context.UserLanguage).FirstOrDefault()?.NeutralValue,
                   Entries = e.Entries.Where(l => l.LanguageCode == _context.UserLanguage).FirstOrDefault()?.NeutralValue,
                   HasMemeberAccessToObject = permisionEF
                   .Where(x => x.ConfigurationItemId == personId)
                   .Select(x => x.ConfigurationItemId)
                   .ToList()
                   .Contains(e.Id)
               }).LinqToList();

                foreach (var item in result.Persons)
                {
                    item.RelationItemSuggestion = new();
                    item.AttributeValuesSuggestion = new();

                    // Relation values for a person come only from suggestion-type relations
                    // between the issue and that person item.
                    var correspondingRelation = _context.Entities<ConfigurationItemRelationEF>().Where(e => e.ParentConfigurationItem.Id == issueId && e.ChildConfigurationItemId == item.Id &&
                        e.ChildConfigurationItem.ConfigurationItemTypeId.ToString() == AccessRightsTypeIds.PERSON_ORGANIZATION_CONFIGURATION_ITEM_TYPE_ID &&
                        e.RelationTypeId.ToString() == AccessRightsTypeIds.SCI_SUGGESTION_RELATION_TYPE_ID)
                        .SelectMany(e => e.AttributeValues)
                        .LinqToList();

                    var relationAttributesSuggestion = _context.Entities<AttributeValueEF<IssueRelationEF>>()
                        .Include(e => e.Value)
                        .Include(e => e.Instance)
                        .Where(e => e.Instance.ParentIssue.Id == issueId && !e.Instance.ParentIssue.IsDeleted &&
                        AccessRightsTypeIds.SUGGESTION_ATTRIBUTES.Contains(e.DefinitionId))
                        .SelectMany(e => _context.Entities<DictionaryValueEF>().Where(x => x.IsDeleted == e.IsDeleted && x.TextValue == e.TextValue ||
                            x.IsDeleted == e.IsDeleted && x.NumericValue == e.NumericValue))
                        .TranslateTo(_context.UserLanguage)
                        .OrderBy(e => e.Key)
                        .LinqToList();
                    item.AttributeValuesSuggestion = relationAttributesSuggestion.Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.IssueCompareDictionaryValueSuggetstionDto()
                    {
                        Label = e.NeutralValue,
                        Value = e.Key == "Agree" ? true : false,
                        IsSuggested = relationAttributesSuggestion.Where(x => x.NeutralValue == e.NeutralValue).Count() == 2
                    })
                        .ToList();

                    var conditions = new List<Func<dynamic, dynamic, bool>>()
                    {
                    (relation, currentRelationValue) => relation != null && (relation.UserAttributeEF == null
                                    ? false
                                    : relation.UserAttributeEF.AttributeValue == currentRelationValue.Id)
                    };

                    // Same construction as for organisation items, with a null relation or a null
                    // user attribute giving false.
                    item.RelationItemSuggestion = correspondingRelation
                        .Where(e => AccessRightsTypeIds.SUGGESTION_ATTRIBUTES.Contains(e.DefinitionId))
                        .Select(e => new Pelbefen.Web.DTO.HelpDesk.Issue.IssueCompareSuggetstionDto<bool>
                        {
                            Value = e.DictionaryValue == "Agree" ? true : false,
                            ConditionFeed = (dynamic relation) =>
                            {
                                if (relation == null) return false;
                                else
                                {
                                    return (relation.UserAttributeEF == null
                                        ? false
                                        : relation.UserAttributeEF.AttributeValue == e.DictionaryValue);
                                }
                            },
                            ConditionColleations = conditions
                        })
                    .ToList();

                    // There is no ?? fallback here, so every pass assigns CurrentChosenAccess.
                    // After the loop it holds the value for the last person in the list, or null
                    // when that person has no relation value belonging to personId.
                    result.CurrentChosenAccess = correspondingRelation
                        .Where(x => x.ConfigurationItemRelation.ChildConfigurationItem.Id == personId)
                        .Select(x => new Pelbefen.Web.DTO.HelpDesk.Issue.IssueCompareSuggetstionDto<bool>()
                        {
                            Value = x.DictionaryValue == "Approve" ? true : false,
                            ConditionFeed = (dynamic x) =>
                            {
                                if (x == null) return false;
                                else
                                {
                                    return true;
                                }
                            }
                        }).FirstOrDefault();

                }

                // The added ParentIssueId filter narrows the query by the foreign key as well as
                // through the ParentIssue navigation. The dictionary is still keyed by
                // configuration item id, so a second live relation for the same person makes
                // ToDictionary throw.
                result.Relations = _context.Entities<IssueRelationEF>()
                    .Include(e => e.ConfigurationItem)
                    .Include(e => e.ParentIssue)
                    .Where(x => x.ParentIssueId == issueId)
                    .Where(e => e.ConfigurationItem.Id == personId && e.ParentIssue.Id == issueId &&
                    !e.ConfigurationItem.IsDeleted &&
                    !e.ParentIssue.IsDeleted)
                    .ToList()
                    .ToDictionary(
                            x => x.ConfigurationItem.Id,
                            x => new Pelbefen.Web.DTO.HelpDesk.Issue.HasPermisionToEditRelation()
                            {
                                CanEdit = AttributeValueEF<IssueRelationEF>.Query(_context)
                                .Where(x => x.DefinitionId == AccessRightsTypeIds.IS_APPLICATION_MANAGER || x.DefinitionId == AccessRightsTypeIds.IS_PERMISION_MANAGER)
                                .Where(r => r.LongValue == 1).Any(xx => xx.InstanceId == x.Id),
                                RelationId = x.Id
                            });

                // Uses the same grant rule as the comparison: an editable relation and a
                // person-type item.
                if (result.Relations != null && result.Relations.Count() > 0
                    && result.Relations.Any(e => e.Value.CanEdit &&
                        _context.Entities<ConfigurationItemEF>()
                        .Where(e => e.ConfigurationItemTypeId.ToString() == AccessRightsTypeIds.PERSON_ORGANIZATION_CONFIGURATION_ITEM_TYPE_ID)
                        .Where(x => x.Id == personId)
                        .Any()))
                    result.HasAnyAccess = true;



            }

            // The returned shape is the same as in the comparison, so callers can handle both
            // results alike.
            return result;
        }

        /// <summary>
        /// Returns those of the given issue ids where the person holds the assigned role within the
        /// given organisational unit.
        /// </summary>
        public List<Guid> GetIssuesByAssignee(List<Guid> issueIds, Guid personId, Guid ouId)
        {
            // The whole filter runs in SQL, and the type id is compared as text. Ids are returned
            // once per matching relation without Distinct, so an issue with two such relations
            // appears twice.
            return _context.Entities<IssueRelationEF>()
                     .Where(x => x.ParentIssueId.HasValue && issueIds.Contains(x.ParentIssueId.Value) && 
                            x.ConfigurationItemTypeId.ToString() == DefinitionTypes.PERSON_IN_ROLE_SCI_ID && 
                            x.DictionaryValue == DefinitionTypes.ASSIGNED_SCI_ROLE && 
                            x.ConfigurationItemId == personId && x.ConfigurationItemRelationId == ouId )
                     .Select(x => x.ParentIssueId.Value)
                     .ToList();
        }







        /// <summary>
        /// Returns null for an empty id or an unknown issue. Comments count when the issue sits on
        /// either side of the relation.
        /// </summary>
        public Domain.Entities.HelpDdesk.IssueCommentStatistics? GetCommentStatistics(Guid issueId)
        {
            // Checked before the database is touched, so an empty id costs no query.
            if (issueId == Guid.Empty)
                return null;

            // AsNoTracking keeps the issue out of the change tracker. AttributeValue is included
            // so that it is present on the entity handed to the mapper.
            var issue = _context.Entities<IssueEF>()
                .AsNoTracking()
                .Include(x => x.AttributeValue)
                .Where(x => x.Id == issueId)
                .SingleOrDefault();

            if (issue is null)
                return null;

            // A relation counts as a comment only when both its own ConfigurationItemType and its
            // configuration item's type have the code "Comment".
            var comments = _context.Entities<IssueRelationEF>()
                .AsNoTracking()
                .Include(r => r.ConfigurationItem)
                .ThenInclude(ci => ci.ConfigurationItemType)
                .Where(r => r.ConfigurationItemType.Code == "Comment" && r.ConfigurationItem.ConfigurationItemType.Code == "Comment")
                .Where(r => r.ParentIssueId == issueId || r.ConfigurationItemId == issueId)
                .ToList();
            // The total includes read, unread and null-flag comments alike.
            var globalTotal = comments.Count;
            // Only IsRead == false counts as unread, so a null IsRead is not counted.
            var globalUnread = comments.Count(r => r.IsRead == false);

            // The statistics are first mapped from the issue, and the two global counts are then
            // overwritten with the values counted here.
            var statsAttr = Mapper.Map<IssueCommentStatistics>(issue);
            statsAttr.GlobalUnread = globalUnread;
            statsAttr.GlobalTotal = globalTotal;
            return statsAttr;
        }
        /// <summary>
        /// Builds a per-priority share chart for issues of one category that are visible to one
        /// person within a date window.
        /// </summary>
        public IssueStatusStatisticViewDto GetIssueUsagesStatisticView(GetIssueLevelUsageWidgetDataQuery dataQuery)
        {

            // Both ends are taken as given, without the midnight adjustment of the daily status
            // view. Example for a window from day 1 to day 31: an issue created on day 5 and
            // deleted on day 10 is kept, one created and deleted before day 1 is dropped, and one
            // never deleted is kept whatever its creation date.
            var startPoint = dataQuery.DateFrom;
            var endPoint = dataQuery.DateTo;


            // The date test keeps every issue that is not deleted. A deleted issue is kept only
            // when its lifetime overlaps the window: it was created and deleted inside it, created
            // inside it, deleted inside it, or it spans the whole window.
            var issues = _context.Entities<IssueEF>()
                            .Include(e => e.PriorityAttributeValue)
                            .Where(x => (
                            (x.DeletedDate != null &&
                              !(
                                x.CreatedDate >= startPoint && x.DeletedDate <= endPoint ||
                                x.CreatedDate >= startPoint && x.CreatedDate <= endPoint ||
                                x.DeletedDate >= startPoint && x.DeletedDate <= endPoint ||
                                x.CreatedDate < startPoint && x.DeletedDate > endPoint
                              ))
                            ) == false &&
                           x.IssueCategoryId == dataQuery.SelectedIssueCategoryId &&
                           x.VisibleToPersonId == dataQuery.SelectedIssueVisibleForPersonId &&
                           x.PriorityAttributeValue.DictionaryValue != null
                           )
                           .ToList();


            // Counts issues per priority dictionary value. Time holds a count here, not minutes.
            var result = issues
               .GroupBy(e => new
               {
                   ValueCode = e.PriorityAttributeValue.DictionaryValue
               })
               .Select(g => new IssueStatusStatisticWidgetDto
               {
                   StatusCode = g.Key.ValueCode,
                   Status = _context.GetDictionaryTranslationNeutralValue(g.Key.ValueCode),
                   Time = g.Count(),
                   Percentage = 0
               })
               .ToList();

            // sum is the number of counted issues, because each row's Time is a count.
            int sum = result.Sum(x => x.Time);

            // Percentage is a fraction of all counted issues. Example: counts 3 and 1 give 0.75
            // and 0.25. An empty result never reaches the division.
            result.ForEach(x =>
            {
                x.Percentage = x.Time * 1d / sum;
            });


            return new IssueStatusStatisticViewDto()
            {
                EndPoint = endPoint,
                StartPoint = startPoint,
                StatusStatistic = result
            };
        }


        /// <summary>
        /// Returns the same per-priority statistic as the usage view, paired with the full issue
        /// type list.
        /// </summary>
        public IssueStatusStatisticViewWithTypeListDto GetIssueMaintenanceStatusStatisticView(GetIssueMaintenanceUsageWidgetDataQuery dataQuery)
        {
            // The window ends are used as given, with no time-of-day change.
            var startPoint = dataQuery.DateFrom;
            var endPoint = dataQuery.DateTo;


            // Uses the same lifetime and overlap filter as the usage statistics, so both widgets
            // count the same set of issues.
            var issues = _context.Entities<IssueEF>()
                            .Include(e => e.PriorityAttributeValue)
                            .Where(x => (
                            (x.DeletedDate != null &&
                              !(
                                x.CreatedDate >= startPoint && x.DeletedDate <= endPoint ||
                                x.CreatedDate >= startPoint && x.CreatedDate <= endPoint ||
                                x.DeletedDate >= startPoint && x.DeletedDate <= endPoint ||
                                x.CreatedDate < startPoint && x.DeletedDate > endPoint
                              ))
                            ) == false &&
                           x.IssueCategoryId == dataQuery.SelectedIssueCategoryId &&
                           x.VisibleToPersonId == dataQuery.SelectedIssueVisibleForPersonId &&
                           x.PriorityAttributeValue.DictionaryValue != null
                           )
                           .ToList();

            // All issue types are loaded unfiltered, and they are returned alongside the statistic
            // for the caller's type list.
            var issueTypes = _context.Entities<Domain.Entities.HelpDesk.IssueType>().ToList();

            // Groups by the priority dictionary value, and the label is the neutral translation of
            // that value.
            var result = issues
               .GroupBy(e => new
               {
                   ValueCode = e.PriorityAttributeValue.DictionaryValue
               })
               .Select(g => new IssueStatusStatisticWidgetDto
               {
                   StatusCode = g.Key.ValueCode,
                   Status = _context.GetDictionaryTranslationNeutralValue(g.Key.ValueCode),
                   Time = g.Count(),
                   Percentage = 0
               })
               .ToList();



            // As in the usage view, an empty result gives a sum of 0, and ForEach then has nothing
            // to divide.
            int sum = result.Sum(x => x.Time);

            result.ForEach(x =>
            {
                x.Percentage = x.Time * 1d / sum;
            });


            // The statistic is wrapped in the same view DTO as the usage chart, so both widgets
            // share one display shape.
            var statusStatisticView = new IssueStatusStatisticViewDto()
            {
                EndPoint = endPoint,
                StartPoint = startPoint,
                StatusStatistic = result
            };
            return new IssueStatusStatisticViewWithTypeListDto()
            {
                IssueTypes = issueTypes,
                StatusStatisticView = statusStatisticView
            };
        }

        /// <summary>
        /// Builds a per-type share chart over the same lifetime window and the same category and
        /// visibility filters.
        /// </summary>
        public IssueStatusStatisticViewDto GetIssueMaintenanceTypeStatistics(GetIssueMaintenanceTypeWidgetDataQuery dataQuery)
        {
            // The dates are passed through unchanged and echoed back in the result.
            var startPoint = dataQuery.DateFrom;
            var endPoint = dataQuery.DateTo;

            // Counts issues per type instead of per priority. Issues without a type are excluded
            // before grouping.
            var issues = _context.Entities<IssueEF>()
                            .Include(e => e.PriorityAttributeValue)
                            .Include(e => e.IssueType)
                            .Where(x => (
                            (x.DeletedDate != null &&
                              !(
                                x.CreatedDate >= startPoint && x.DeletedDate <= endPoint ||
                                x.CreatedDate >= startPoint && x.CreatedDate <= endPoint ||
                                x.DeletedDate >= startPoint && x.DeletedDate <= endPoint ||
                                x.CreatedDate < startPoint && x.DeletedDate > endPoint
                              ))
                            ) == false &&
                           x.IssueCategoryId == dataQuery.SelectedIssueCategoryId &&
                           x.VisibleToPersonId == dataQuery.SelectedIssueVisibleForPersonId &&
                           x.IssueTypeId != null
                           )
                           .ToList();

            // The translated name is part of the group key, so the same code with differing
            // translations would form separate rows.
            var result = issues
               .GroupBy(e => new
               {
                   ValueCode = e.IssueType.Code,
                   TypeName = _context.GetTranslation(e.IssueType.Code.Code)?.NeutralValue
               })
               .Select(g => new IssueStatusStatisticWidgetDto
               {
                   StatusCode = g.Key.ValueCode.ToString(),
                   Status = g.Key.TypeName,
                   Time = g.Count(),
                   Percentage = 0
               })
               .ToList();

            // Percentage is again a fraction of the total count. For example, 2 of 8 issues gives
            // 0.25.
            int sum = result.Sum(x => x.Time);

            // Each row receives its count divided by the total. With no issues the list is empty,
            // so the division never runs.
            result.ForEach(x =>
            {
                x.Percentage = x.Time * 1d / sum;
            });

            return new IssueStatusStatisticViewDto()
            {
                EndPoint = endPoint,
                StartPoint = startPoint,
                StatusStatistic = result
            };
        }
        /// <summary>
        /// ExecuteUpdate writes immediately, outside SaveChanges and the change tracker. The log is
        /// added afterwards.
        /// </summary>
        public void UpdateIssuePriority(Guid issueId, Guid? issuePriorityId, Guid? oldIssuePriorityId)
        {
            // Issues a single UPDATE on the matching row. An unknown id updates nothing, but the
            // log entry below is still created.
            _context.Entities<IssueEF>()
                    .Where(x => x.Id == issueId)
                    .ExecuteUpdate(setters => setters.SetProperty(x => x.IssuePriorityId, issuePriorityId));

            // Logs old and new ids under the "IssuePriorityUpdate" type, which
            // GetAttributeLogsForIssue returns.
            AddIssueAttributeLog(issueId, oldIssuePriorityId, issuePriorityId, "IssuePriorityUpdate");
        }

        /// <summary>
        /// Same direct update for the impact id, followed by an "IssueImpactUpdate" log.
        /// </summary>
        public void UpdateImapctValue(Guid issueId, Guid? issueImpactId, Guid? oldIssueImpactId)
        {
            // The new value may be null, which clears the impact column.
            _context.Entities<IssueEF>()
                     .Where(x => x.Id == issueId)
                     .ExecuteUpdate(setters => setters.SetProperty(x => x.IssueImpactId, issueImpactId));

            AddIssueAttributeLog(issueId, oldIssueImpactId, issueImpactId, "IssueImpactUpdate");
        }


        /// <summary>
        /// Unlike the other setters, the new urgency id is not nullable, so this method cannot
        /// clear the urgency.
        /// </summary>
        public void UpdateUrgencyValue(Guid issueId, Guid issueUrgencyId, Guid? oldIssueUrgencyId)
        {
            // The explicit Guid? type argument lets the non-nullable Guid be assigned to the
            // nullable column.
            _context.Entities<IssueEF>()
                    .Where(x => x.Id == issueId)
                    .ExecuteUpdate(setters => setters.SetProperty<Guid?>(x => x.IssueUrgencyId, issueUrgencyId));

            // The Guid converts implicitly to Guid?, so the new value is always logged as text and
            // never as null.
            AddIssueAttributeLog(issueId, oldIssueUrgencyId, issueUrgencyId, "IssueUrgencyUpdate");
        }


        /// <summary>
        /// Same pattern for the category, logged as "IssueCategoryUpdate".
        /// </summary>
        public void UpdateIssueCategory(Guid issueId, Guid? newIssueCategoryId, Guid? oldIssueCategoryId)
        {
            // A null newIssueCategoryId clears the category column.
            _context.Entities<IssueEF>()
                    .Where(x => x.Id == issueId)
                    .ExecuteUpdate(setters => setters.SetProperty(x => x.IssueCategoryId, newIssueCategoryId));

            AddIssueAttributeLog(issueId, oldIssueCategoryId, newIssueCategoryId, "IssueCategoryUpdate");
        }


        /// <summary>
        /// Uses the linq2db update builder rather than EF ExecuteUpdate, but it is likewise written
        /// straight to the database without passing through the change tracker. The log entry below
        /// is added afterwards through Create. Because oldStatusId and newStatusId are nullable
        /// Guids, ToString() gives an empty string rather than null when they have no value.
        /// </summary>
        public void UpdateWorkflowStatus(Guid issueId, Guid? newStatusId, Guid? oldStatusId)
        {
            // The row is changed before the log record is built, so a failure in Create leaves the
            // new step in place without a log.
            _context.Update<IssueEF>()
                    .Set(x => x.WorkflowStepId, newStatusId)
                    .Where(x => x.Id == issueId)
                    .ExecuteUpdate();


            // Both ChangedByPersonId and CreatedBy take the signed-in user's id, and UserId.Value
            // throws when no user is set.
            var logRecord = new Domain.Entities.HelpDesk.IssueAttributeLog
            {
                IssueId = issueId,
                LogType = "WorkflowStepUpdate",
                LogValueOld = oldStatusId.ToString(),
                LogValueNew = newStatusId.ToString(),
                ChangedByPersonId = _context.UserId.Value,
                CreatedBy = _context.UserId.Value,
                IsRead = false
            };

            // The log type "WorkflowStepUpdate" is one of the types GetAttributeLogsForIssue
            // returns.
            Create(logRecord);
        }

        /// <summary>
        /// Requires a signed-in user, because UserId.Value throws when there is none. A null old or
        /// new id is logged as null.
        /// </summary>
        private void AddIssueAttributeLog(Guid issueId, Guid? oldUrgencyId, Guid? newUrgencyId, string logType)
        {
            // The parameter names speak of urgency, but every update method passes its own old and
            // new ids through here together with its own logType.
            var logRecord = new Domain.Entities.HelpDesk.IssueAttributeLog
            {
                IssueId = issueId,
                LogType = logType,
                LogValueOld = oldUrgencyId?.ToString(),
                LogValueNew = newUrgencyId?.ToString(),
                ChangedByPersonId = _context.UserId.Value,
                CreatedBy = _context.UserId.Value,
                IsRead = false
            };

            // The record is stored through the repository's Create, the same path as the workflow
            // status log.
            Create(logRecord);
        }




        /// <summary>
        /// Only the listed log types are returned, newest first. An empty result returns a new
        /// empty list.
        /// </summary>
        public List<Domain.Entities.HelpDdesk.IssueAttributeLog> GetAttributeLogsForIssue(Guid issueId)
        {
            // AsNoTracking keeps the log rows out of the change tracker. The type filter and the
            // newest-first order both run in SQL.
            var logs = _context.Entities<IssueAttributeLogEF>()
                .AsNoTracking()
                .Where(x => x.IssueId == issueId)
                .Where(x => x.LogType == "IssueUrgencyUpdate" ||
                            x.LogType == "IssueImpactUpdate" ||
                            x.LogType == "IssuePriorityUpdate" ||
                            x.LogType == "IssueCategoryUpdate" ||
                            x.LogType == "WorkflowStepUpdate" ||
                            x.LogType == "IssueAssigneUpdate" ||
                            x.LogType == "ChangeWorkflowSchemeUpdate" ||
                            x.LogType == "JiraIssueImport" ||
                            x.LogType == "IssueJiraAddunUpdate")
                .OrderByDescending(x => x.CreatedDate)
                .ToList();

            // ToList never returns null, so in practice only the empty case leads here.
            if (logs == null || logs.Count() == 0)
                return new();

            // Names are gathered for CreatedBy rather than ChangedByPersonId. The update methods
            // in this class set both to the same user.
            var changedByIds = logs.Select(l => l.CreatedBy).Distinct().ToList();

            // Names are keyed by CreatedBy. Trim removes the stray space when the first or last
            // name is missing.
            var personNames = _context.Entities<Domain.Entities.CMDB.CI.ConfigurationItem>()
                .AsNoTracking()
                .Include(x => x.AttributeValues)
                .Where(x => changedByIds.Contains(x.Id))
                .Select(x => new
                {
                    Id = x.Id,
                    FirstName = x.AttributeValues.Where(x => x.Definition.SystemCode == "System_Person_FirstName").Select(v => v.NVarcharValue).FirstOrDefault(),
                    LastName = x.AttributeValues.Where(x => x.Definition.SystemCode == "System_Person_LastName").Select(v => v.NVarcharValue).FirstOrDefault(),
                })
                .ToDictionary(x => x.Id, x => new
                {
                    Identifier = (x.FirstName + " " + x.LastName).Trim(),
                });

            // Each log gets a Person holding only Id and Name. A creator with no configuration
            // item is shown as "N/A", and one without a first or last name gets an empty name,
            // because " " trims to "".
            return logs
                .Select(l => new Domain.Entities.HelpDdesk.IssueAttributeLog
                {
                    Id = l.Id,
                    IssueId = l.IssueId,
                    LogType = l.LogType.ToString(),
                    IsRead = l.IsRead,
                    LogValueOld = l.LogValueOld?.ToString(),
                    LogValueNew = l.LogValueNew?.ToString(),
                    CreatedDate = l.CreatedDate,
                    CreatedBy = l.CreatedBy,
                    ChangedByPersonId = l.ChangedByPersonId,
                    ChangedBy = new Domain.Entities.CMDB.CI.Person
                    {
                        Id = l.CreatedBy,
                        Name = personNames.ContainsKey(l.CreatedBy) ? personNames[l.CreatedBy].Identifier : "N/A"
                    }
                })
                .ToList();
        }


        /// <summary>
        /// Runs the named stored procedure through the context's ExecuteRaw. The procedure name is
        /// passed as the whole command text.
        /// </summary>
        public void ChangeWorkflowSchemeUpdate(Guid issueId, string changeNumber)
        {

            _context.ExecuteRaw(@"[dbo].[SP_AssignIssueToWorkflowScheme]");
        }
    }
}
