/*
 * Turns one Kendo grid filter descriptor into a predicate over configuration item relation rows,
 * choosing the expression by the descriptor's member name, its operator and, for relation type
 * names, whether a parent CI id is given. The result is an expression tree rather than a delegate,
 * so a LINQ provider can translate it with the query. Text filters compare upper-cased stored
 * values against the upper-cased filter value. Members or operators with no matching branch yield
 * null. Localized names are read in the user language taken from the repository's _context.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Web.DTO.CMDB.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class CIRelationDAORepository : CRUDDAORepository<CIRelation, ConfigurationItemRelationEF>
    {
        #region Queries
        /// <summary>
        /// Returns null when no branch fits the member and operator, so callers must check before
        /// applying it. The captured values (value, parentCIId, isActive, the parsed numbers) are
        /// fixed when the expression is built, not when it runs.
        /// </summary>
        private System.Linq.Expressions.Expression<Func<ConfigurationItemRelationEF, bool>> CreateFilterExpressionFromDescriptor(Kendo.Mvc.FilterDescriptor filter, Guid? parentCIId)
        {
            // A null filter value becomes an empty string here, so ToUpper never runs on null.
            // Every text comparison below relies on this one upper-cased form.
            string value = (filter.Value?.ToString() ?? "").ToUpper();

            // A filter on either the parent or the child name searches both ends. For example,
            // "srv" matches a relation whether the matching CI is its parent or its child.
            if (filter.Member == nameof(ConfigurationItemRelationEF.ParentConfigurationItem) + "." + nameof(ConfigurationItemRelationEF.ParentConfigurationItem.Name) ||
                filter.Member == nameof(ConfigurationItemRelationEF.ChildConfigurationItem) + "." + nameof(ConfigurationItemRelationEF.ChildConfigurationItem.Name))
            {
                return y => y.ChildConfigurationItem.Name.ToUpper().Contains(value) || y.ParentConfigurationItem.Name.ToUpper().Contains(value);
            }
            else if (parentCIId.HasValue && filter.Member == RelationTypeName)
            {
                // With a parent CI in view, a relation where that CI is the child is read from the
                // other side. RelationTypeName then filters on the inverse name's text in the user
                // language, and on the normal name otherwise.
                return y => (y.ChildConfigurationItemId == parentCIId.Value ? y.ConfigurationItemRelationType.InverseName.Entries.FirstOrDefault(x => x.LanguageCode == this._context.UserLanguage).Text : y.ConfigurationItemRelationType.Name.Entries.FirstOrDefault(x => x.LanguageCode == this._context.UserLanguage).Text).ToUpper().Contains(value);
            }
            else if (parentCIId.HasValue && filter.Member == RelationTypeInverseName)
            {
                // This mirrors the branch above: the inverse-name column shows the normal name
                // when the viewed CI is the child.
                return y => (y.ChildConfigurationItemId == parentCIId.Value ? y.ConfigurationItemRelationType.Name.Entries.FirstOrDefault(x => x.LanguageCode == this._context.UserLanguage).Text : y.ConfigurationItemRelationType.InverseName.Entries.FirstOrDefault(x => x.LanguageCode == this._context.UserLanguage).Text).ToUpper().Contains(value);
            }
            else if (!parentCIId.HasValue && filter.Member == RelationTypeName)
            {
                // With no parent CI, each relation is shown one way only, so the name is taken as
                // stored.
                return y => y.ConfigurationItemRelationType.Name.Entries.FirstOrDefault(x => x.LanguageCode == this._context.UserLanguage).Text.ToUpper().Contains(value);
            }
            else if (!parentCIId.HasValue && filter.Member == RelationTypeInverseName)
            {
                return y => y.ConfigurationItemRelationType.InverseName.Entries.FirstOrDefault(x => x.LanguageCode == this._context.UserLanguage).Text.ToUpper().Contains(value);
            }
            else if (filter.Member == "ParentConfigurationItemPersonDisabled")
            {
                // The cast needs filter.Value to be a boxed bool. A null or a string value throws
                // here instead of returning null.
                bool isActive = !((bool)filter.Value);
                // The PersonId check means relations whose parent CI has no person never match,
                // whatever the filter value.
                return y => y.ParentConfigurationItem.PersonId.HasValue && y.ParentConfigurationItem.Person.Disabled == isActive;
            }
            else if (filter.Member == "ChildConfigurationItemPersonDisabled")
            {
                bool isActive = !((bool)filter.Value);
                return y => y.ChildConfigurationItem.PersonId.HasValue && y.ChildConfigurationItem.Person.Disabled == isActive;
            }
            else if (filter.Member == "ParentConfigurationItemPersonOrganization")
            {
                if (filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    // Only the first organization listed for the person is tested. Other operators
                    // fall through to the null at the end.
                    return y => y.ParentConfigurationItem.PersonId.HasValue && y.ParentConfigurationItem.Person.OrganizationPerson.Select(x => x.Organization.Name.ToUpper()).FirstOrDefault().Contains(value);
                }
                else if (filter.Operator == Kendo.Mvc.FilterOperator.DoesNotContain)
                {
                    // The whole condition is negated, so parent CIs with no person also match
                    // DoesNotContain.
                    return y => !(y.ParentConfigurationItem.PersonId.HasValue && y.ParentConfigurationItem.Person.OrganizationPerson.Select(x => x.Organization.Name.ToUpper()).FirstOrDefault().Contains(value));
                }
            }
            else if (filter.Member == "ChildConfigurationItemPersonOrganization")
            {
                if (filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    // This is the child-side copy of the Contains branch. Only the person's first
                    // organization name counts.
                    return y => y.ChildConfigurationItem.PersonId.HasValue && y.ChildConfigurationItem.Person.OrganizationPerson.Select(x => x.Organization.Name.ToUpper()).FirstOrDefault().Contains(value);
                }
                else if (filter.Operator == Kendo.Mvc.FilterOperator.DoesNotContain)
                {
                    // As with the parent side, child CIs without a person pass this negated test.
                    return y => !(y.ChildConfigurationItem.PersonId.HasValue && y.ChildConfigurationItem.Person.OrganizationPerson.Select(x => x.Organization.Name.ToUpper()).FirstOrDefault().Contains(value));
                }
            }
            else if (filter.Member == "ParentConfigurationItemInventoryNo")
            {
                if (filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    // Contains matches part of the asset inventory number, case-insensitively.
                    return y => y.ParentConfigurationItem.Asset.InventoryNo.ToUpper().Contains(value);
                }
                else if (filter.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                {
                    // IsEqualTo needs the whole upper-cased number to equal the filter value. For
                    // example, "inv-01" matches "INV-01" but not "INV-010".
                    return y => y.ParentConfigurationItem.Asset.InventoryNo.ToUpper() == value;
                }
            }
            else if (filter.Member == "ChildConfigurationItemInventoryNo")
            {
                if (filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.ChildConfigurationItem.Asset.InventoryNo.ToUpper().Contains(value);
                }
                else if (filter.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                {
                    return y => y.ChildConfigurationItem.Asset.InventoryNo.ToUpper() == value;
                }
            }
            else if (filter.Member == "ParentConfigurationItemOrganizationalStructureFullPathName")
            {
                if (filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    // The test runs on the full path name of the parent CI's organizational
                    // structure, so text from any ancestor level can match.
                    return y => y.ParentConfigurationItem.OrganizationalStructure.FullPathName.ToUpper().Contains(value);
                }
                else if (filter.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                {
                    return y => y.ParentConfigurationItem.OrganizationalStructure.FullPathName.ToUpper() == value;
                }
            }
            else if (filter.Member == "ChildConfigurationItemOrganizationalStructureFullPathName")
            {
                if (filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    // Child-side version of the full-path organizational structure match.
                    return y => y.ChildConfigurationItem.OrganizationalStructure.FullPathName.ToUpper().Contains(value);
                }
                else if (filter.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                {
                    return y => y.ChildConfigurationItem.OrganizationalStructure.FullPathName.ToUpper() == value;
                }
            }
            else if (filter.Member == "ParentConfigurationItemLocationStructureFullPathName")
            {
                if (filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    // The test runs on the full path name of the parent CI's location structure.
                    // Other operators yield null.
                    return y => y.ParentConfigurationItem.LocationStructure.FullPathName.ToUpper().Contains(value);
                }
                else if (filter.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                {
                    return y => y.ParentConfigurationItem.LocationStructure.FullPathName.ToUpper() == value;
                }
            }
            else if (filter.Member == "ChildConfigurationItemLocationStructureFullPathName")
            {
                if (filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    // Child-side version of the location path match.
                    return y => y.ChildConfigurationItem.LocationStructure.FullPathName.ToUpper().Contains(value);
                }
                else if (filter.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                {
                    return y => y.ChildConfigurationItem.LocationStructure.FullPathName.ToUpper() == value;
                }
            }
            else if (filter.Member == "IsActive")
            {
                // Only "FALSE" in any case selects disabled relations. Any other value, including
                // an empty one, selects relations that are not disabled.
                if (value == "FALSE")
                {
                    return y => y.Disabled == true;
                }
                else
                {
                    return y => y.Disabled == false;
                }
            }
            else if (filter.Member == "LocationStructureName")
            {
                if (filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    // This filters on the relation's own location structure name, not on either
                    // CI's.
                    return y => y.LocationStructure.Name.ToUpper().Contains(value);
                }
                else if (filter.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                {
                    return y => y.LocationStructure.Name.ToUpper() == value;
                }
            }
            else if (filter.Member == "OrganizationalStructureName")
            {
                if (filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    // This filters on the relation's own organizational structure name, matching
                    // part or whole.
                    return y => y.OrganizationalStructure.Name.ToUpper().Contains(value);
                }
                else if (filter.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                {
                    return y => y.OrganizationalStructure.Name.ToUpper() == value;
                }
            }
            // For multi-attributes look-up
            else if (filter.Member == "Attributes")
            {
                // Exact integer match (3-digit years like "202" excluded)
                if (value.Length == 4 && int.TryParse(value, out int vInt))
                {
                    // A four-character integer such as "2013" matches a date attribute in that
                    // year, a numeric attribute equal to 2013, or a string attribute containing
                    // it. This branch is tried before date parsing so a bare year is not read as a
                    // single date.
                    return y =>
                        y.AttributeValues.Any(a => a.DateTimeValue.HasValue && a.DateTimeValue.Value.Year == vInt) ||
                        y.AttributeValues.Any(a => a.NumericValue.HasValue && a.NumericValue.Value == vInt) ||
                        y.AttributeValues.Any(a => !string.IsNullOrEmpty(a.StringValue) && a.StringValue.Contains(value));
                }

                // Year-month pattern: "2013-05"
                else if (Regex.IsMatch(value, @"^\d{4}-\d{2}$"))
                {
                    // The regex has already guaranteed two digit groups, so int.Parse cannot fail.
                    // For example, "2013-05" gives year 2013 and month 5.
                    var parts = value.Split('-');
                    int year = int.Parse(parts[0]);
                    int month = int.Parse(parts[1]);
                    // This branch is tried before DateTime.TryParse, which could read "2013-05" as
                    // one day. Here any date within that month matches.
                    return y =>
                        y.AttributeValues.Any(a => a.DateTimeValue.HasValue && a.DateTimeValue.Value.Year == year && a.DateTimeValue.Value.Month == month) ||
                        y.AttributeValues.Any(a => !string.IsNullOrEmpty(a.StringValue) && a.StringValue.Contains(value));
                }

                // General date
                else if (DateTime.TryParse(value, out var dt))
                {
                    // Only the date part is compared, so stored times of day are ignored. Parsing
                    // follows the current culture's date formats.
                    return y =>
                        y.AttributeValues.Any(x => x.DateTimeValue.HasValue && x.DateTimeValue.Value.Date == dt.Date) ||
                        y.AttributeValues.Any(a => !string.IsNullOrEmpty(a.StringValue) && a.StringValue.Contains(value));
                }

                // General number
                else if (double.TryParse(value, out double d))
                {
                    // Numeric attributes must equal the parsed double exactly, for example "3.5"
                    // matches 3.5. String and dictionary values still match on contained text.
                    return y =>
                        y.AttributeValues.Any(x => x.NumericValue.HasValue && x.NumericValue == d) ||
                        y.AttributeValues.Any(a => !string.IsNullOrEmpty(a.StringValue) && a.StringValue.Contains(value)) ||
                        y.AttributeValues.Any(x => x.DictionaryValueId.HasValue && x.DictionaryValue.Value.Contains(value));
                }
                // Fallback
                else
                {
                    // Text that is neither number nor date is matched, case-insensitively, against
                    // string values, dictionary values and the attribute definition's label in the
                    // user language. A label hit matches every relation that has that attribute.
                    return y =>
                        y.AttributeValues.Any(x => x.StringValue != null && x.StringValue.ToUpper().Contains(value)) ||
                        y.AttributeValues.Any(x => x.DictionaryValueId.HasValue && x.DictionaryValue.Value.ToUpper().Contains(value)) ||
                        y.AttributeValues.Any(x => x.Definition.Label.Entries.FirstOrDefault(e => e.LanguageCode == this._context.UserLanguage).Text.ToUpper().Contains(value));
                }
            }
            // Reached for unknown members and for operators a branch does not handle, such as
            // StartsWith on inventory numbers.
            return null;
        }
        #endregion
    }
}
