/*
 * Narrows a no-tracking issue query for a dashboard. Issues are kept when they carry an attribute
 * whose definition title contains the grouping text. If a field value is given, they are filtered
 * further by a rule chosen from attribute definitions whose title equals that field. Definitions
 * of a non-Attribute type go through a switch on their data type, where field is parsed to the
 * matching CLR type and compared with the typed value column; otherwise field is matched against
 * option values. Lookups hit the database while the query is built, but the returned query itself
 * is still unexecuted.
 */
using AutoMapper.QueryableExtensions;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Entities.Models;
using System.Linq.Dynamic.Core;
using Pelbefen.Utilities.Extensions;
using AutoMapper;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Services.ReportFilters
{
    public partial class ReportFilterBuilder : IReportFilterBuilder
    {
        private async Task<IQueryable<IssueEF>> BuildDashboardAttributeFilters(string grouping, string field)
        {
            // AsNoTracking is used because the entities are only read. The Include chains load
            // attributes with their definitions and selected options, plus department, status,
            // assigned user and notes, for whoever enumerates the result. The base filter lowers
            // both sides, so a grouping of "prio" keeps issues with a "Priority" attribute.
            var query = dbContext.Issues.AsNoTracking()
                .Include(i => i.Attributes).ThenInclude(a => a.Definition)
                .Include(i => i.Attributes).ThenInclude(a => a.Options).ThenInclude(o => o.Option)
                .Include(i => i.Department)
                .Include(i => i.Status)
                .Include(i => i.AssignedUser)
                .Include(i => i.Notes)
                .Where(x => x.Attributes.Any(a => a.Definition.Title.ToLower().Contains(grouping.ToLower())));


            // A null or empty field skips every further filter, so the base query is returned as
            // is.
            if (!string.IsNullOrEmpty(field))
            {
                // True only when at least one definition has a title equal to field ignoring case
                // and a Type other than Attribute. This flag chooses between the typed switch and
                // the option-value match below.
                var isAttributeDefinitionNotCustom = await dbContext.AttributeDefinitions.AsNoTracking()
                    .Where(a => a.Title != null && a.Title.ToLower().Equals(field.ToLower()) && a.Type != AttributeTypeEnum.Attribute)
                    .AnyAsync();


                if (isAttributeDefinitionNotCustom)
                {
                    // DataType comes from the first definition whose title equals field, without
                    // the Type condition used for the flag and without AsNoTracking. Data types
                    // with no case below leave query unchanged.
                    var definitionType = await dbContext.AttributeDefinitions.Where(a => a.Title != null && a.Title.ToLower().Equals(field.ToLower()))
                        .Select(a => a.DataType).FirstOrDefaultAsync();

                    switch (definitionType)
                    {
                        case AttributeDataType.Bit:
                            // Not executed here: this IQueryable of ids is composed into the issue
                            // query, so Contains becomes a subquery on the database.
                            var boolAttributeDefinitions =
                                dbContext.AttributeDefinitions
                                    .Where(a => a.Title != null &&
                                                a.Title.ToLower().Equals(field.ToLower()))
                                    .Select(a => a.Id);

                            // bool.Parse accepts only true or false, ignoring case and surrounding
                            // white space; anything else throws FormatException before the query
                            // runs.
                            var boolVal = bool.Parse(field);

                            query = query.Where(x => x.Attributes.Any(y =>
                                boolAttributeDefinitions.Contains((Guid)y.DefinitionId) &&
                                y.ValueBool.Equals(boolVal))
                            );
                            break;
                        case AttributeDataType.DateTime:
                            // DateTime.Parse uses the current culture. Only the Date parts are
                            // compared below, so a stored value at any time of day on the parsed
                            // day matches.
                            var date = DateTime.Parse(field);


                            var dateAttributeDefinitions =
                                dbContext.AttributeDefinitions
                                    .Where(a => a.Title != null &&
                                                a.Title.ToLower().Equals(field.ToLower()))
                                    .Select(a => a.Id);

                            // ValueDateTime is checked for null before .Value is read.
                            query = query.Where(x => x.Attributes.Any(y =>
                                dateAttributeDefinitions.Contains((Guid)y.DefinitionId) &&
                                y.ValueDateTime != null &&
                                y.ValueDateTime.Value.Date.Equals(date.Date))
                            );
                            break;
                        case AttributeDataType.String:
                            // For the literal "standard" in any case, an attribute also matches
                            // when its definition is a non-Attribute String type whose
                            // OptionsMultiple equals field, even if ValueString differs.
                            if (field.ToLower().Equals("standard"))
                            {
                                // Unlike the base filter, this title check uses Contains on
                                // grouping without lowering either side.
                                query = query.Where(x => x.Attributes.Any(y => y.Definition.Title != null &&
                                        y.Definition.Title.Contains(grouping) &&
                                        ((y.ValueString != null &&
                                          y.ValueString.ToLower().Equals(field.ToLower())) ||
                                         (y.Definition != null &&
                                          y.Definition.Type != AttributeTypeEnum.Attribute &&
                                          y.Definition.DataType == AttributeDataType.String &&
                                          y.Definition.OptionsMultiple != null &&
                                          y.Definition.OptionsMultiple.ToLower().Equals(field.ToLower()))))
                                );
                            }
                            else
                            {
                                // Other strings need ValueString equal to field ignoring case, on
                                // an attribute whose definition title contains grouping.
                                query = query.Where(x => x.Attributes.Any(y => y.Definition.Title != null &&
                                        y.Definition.Title.Contains(grouping) &&
                                        y.ValueString != null &&
                                        y.ValueString.ToLower().Equals(field.ToLower())));
                            }

                            break;
                        case AttributeDataType.Numeric:

                            var integerAttributeDefinitions =
                                dbContext.AttributeDefinitions
                                    .Where(a => a.Title != null &&
                                                a.Title.ToLower().Equals(field.ToLower()) &&
                                                a.Type != AttributeTypeEnum.Attribute)
                                    .Select(a => a.Id);

                            // int.Parse throws for non-integral or out-of-range text such as 1.5.
                            var intVal = int.Parse(field);


                            // An attribute matches either by ValueInteger equal to the parsed
                            // number, or, without any id check, by a non-Attribute Numeric
                            // definition whose OptionsMultiple contains field as a substring. So a
                            // field of 5 also matches an OptionsMultiple of 15.
                            query = query.Where(x =>
                                x.Attributes.Any(y => (integerAttributeDefinitions.Contains((Guid)y.DefinitionId) &&
                                                       y.ValueInteger.Equals(intVal)) ||
                                                      (y.Definition != null &&
                                                       y.Definition.Type != AttributeTypeEnum.Attribute &&
                                                       y.Definition.DataType == AttributeDataType.Numeric &&
                                                       y.Definition.OptionsMultiple != null &&
                                                       y.Definition.OptionsMultiple.Contains(field)))
                            );

                            break;
                        case AttributeDataType.Decimal:

                            var decimalAttributeDefinitions =
                                dbContext.AttributeDefinitions
                                    .Where(a => a.Title != null &&
                                                a.Title.ToLower().Equals(field.ToLower()) &&
                                                a.Type != AttributeTypeEnum.Attribute)
                                    .Select(a => a.Id);

                            // decimal.Parse uses the current culture, so the accepted decimal
                            // separator depends on it.
                            var decVal = decimal.Parse(field);

                            query = query.Where(x => x.Attributes.Any(y =>
                                decimalAttributeDefinitions.Contains((Guid)y.DefinitionId) &&
                                y.ValueDecimal.Equals(decVal))
                            );
                            break;
                        case AttributeDataType.Hour:

                            var timeAttributeDefinitions =
                                dbContext.AttributeDefinitions.Where(a => a.Title != null &&
                                        a.Title.ToLower().Equals(field.ToLower()) &&
                                        a.Type != AttributeTypeEnum.Attribute)
                                    .Select(a => a.Id);

                            // TimeSpan.Parse takes text like 08:30, and the result is compared
                            // exactly with ValueHour after a null check.
                            var timeVal = TimeSpan.Parse(field);
                            query = query.Where(x => x.Attributes.Any(y =>
                                timeAttributeDefinitions.Contains((Guid)y.DefinitionId) &&
                                y.ValueHour != null && y.ValueHour.Value.Equals(timeVal))
                            );
                            break;
                        case AttributeDataType.Month:
                            var monthAttributeDefinitions =
                                dbContext.AttributeDefinitions.Where(a => a.Title != null &&
                                        a.Title.ToLower().Equals(field.ToLower()) &&
                                        a.Type != AttributeTypeEnum.Attribute)
                                    .Select(a => a.Id);

                            // monthVal starts as field and is replaced below by an option id when
                            // one of the definition's options has a matching value.
                            var monthVal = field;

                            // Options of the first non-Attribute definition with this title and a
                            // non-null OptionsMultiple; null when no such definition exists.
                            var colOptions = await dbContext.AttributeDefinitions.AsNoTracking()
                                .Where(a => a.Type != AttributeTypeEnum.Attribute && a.Title != null &&
                                            a.Title.ToLower().Equals(field.ToLower()) &&
                                            a.OptionsMultiple != null)
                                .Select(a => a.Options).FirstOrDefaultAsync();

                            if (colOptions != null)
                            {
                                // Both the option value and field are lowered, so the match
                                // ignores case. Without a match monthVal stays equal to field.
                                var option = colOptions.FirstOrDefault(option =>
                                    option.Value.ToLower().Equals(field.ToLower()));
                                if (option != null) monthVal = option.Id.ToString();
                            }

                            // ValueString is matched by substring, so it may hold several option
                            // ids and still match one of them.
                            query = query.Where(x => x.Attributes.Any(y =>
                                monthAttributeDefinitions.Contains((Guid)y.DefinitionId) &&
                                y.ValueString != null &&
                                y.ValueString.Contains(monthVal)));
                            break;
                        case AttributeDataType.Guid:
                            // The Guid, User, Status and Department cases share one rule: the
                            // title contains grouping and ValueString contains field, both checked
                            // through the ContainsIgnoreCase extension.
                            query = query.Where(x =>
                                x.Attributes.Any(y => y.Definition.Title != null &&
                                                      y.Definition.Title.ContainsIgnoreCase(grouping) &&
                                                      y.ValueString != null &&
                                                      y.ValueString.ContainsIgnoreCase(field)));
                            break;
                        case AttributeDataType.User:
                            query = query.Where(x =>
                                x.Attributes.Any(y => y.Definition.Title != null &&
                                                      y.Definition.Title.ContainsIgnoreCase(grouping) &&
                                                      y.ValueString != null &&
                                                      y.ValueString.ContainsIgnoreCase(field)));

                            break;
                        case AttributeDataType.Status:
                            query = query.Where(x =>
                                x.Attributes.Any(y => y.Definition.Title != null &&
                                                      y.Definition.Title.ContainsIgnoreCase(grouping) &&
                                                      y.ValueString != null &&
                                                      y.ValueString.ContainsIgnoreCase(field)));
                            break;
                        case AttributeDataType.Department:
                            query = query.Where(x =>
                                x.Attributes.Any(y => y.Definition.Title != null &&
                                                      y.Definition.Title.ContainsIgnoreCase(grouping) &&
                                                      y.ValueString != null &&
                                                      y.ValueString.ContainsIgnoreCase(field)));
                            break;
                    }
                }

                // Runs when no non-Attribute definition matched the title, so field is treated as
                // an option value.
                if (!isAttributeDefinitionNotCustom)
                {
                    // Executed immediately and synchronously. It finds the first options-value row
                    // whose Value equals field, loads its AttributeOptions in a split query and
                    // takes the first option's Value. The null-conditional operators give null
                    // when no row or no option exists.
                    var definitionOptionsValue = dbContext.AttributeDefinitionsOptionsValues.AsNoTracking()
                        .Where(a => a.Value != null && a.Value.Equals(field))
                        .Include(o => o.AttributeOptions)
                        .AsSplitQuery()
                        .FirstOrDefault()
                        ?.AttributeOptions.FirstOrDefault()
                        ?.Value;

                    // Here the definition title must equal grouping ignoring case, which is
                    // stricter than the base Contains filter. An attribute matches when any
                    // selected option's value equals field ignoring case, or when its ValueString
                    // equals the looked-up option value.
                    query = query.Where(i => i.Attributes.Any(a => a.Definition.Title.ToLower().Equals(grouping.ToLower()) &&
                            (a.Options.Any(o => o.Option.Value.ToLower().Equals(field.ToLower())) || a.ValueString.Equals(definitionOptionsValue))));
                }
            }
            // Nothing is enumerated here; callers run the query and may add further operators.
            return query;
        }
    }
}
