/*
 * Fills organizational-structure placeholders in rule-action text. Replace loads the structure by
 * id without change tracking, reads the BaseURL setting and hands both to ReplaceText. ReplaceText
 * first swaps the plain fields, then passes ManagedBy placeholders to PersonPlaceholderReplacer.
 * It then resolves user-group names and hierarchy identification numbers through repository calls,
 * and finally fills the bare placeholder with the name. Most lookups run only when their
 * placeholder appears in the text, and a null item turns the placeholders handled here into empty
 * strings.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers
{
    public class OrganizationalStructurePlaceholderReplacer : BasePlaceholderReplacer<OrganizationalStructure>
    {
        public OrganizationalStructurePlaceholderReplacer(DAOContext context) : base(context)
        {
        }

        public async override Task<string> Replace(string prefix, string text, Guid? itemId)
        {
            var getDataQuery = BuildAssetGetDataQuery(text);
            OrganizationalStructure? item = null;

            // Load item
            if (itemId != null)
            {
                // The repository takes a list of ids, so the single id is wrapped; only the first
                // returned row is used, and an empty result keeps item null.
                var itemResult = await _context.OrganizationalStructuresRepository
                    .GetAsNoTrackingAsync(new List<Guid> { itemId.Value }, getDataQuery);
                item = itemResult.Data.FirstOrDefault();
            }

            var baseUrl = await _context.Configuration.GetValueByKey(ConfigurationKey.BaseURL, "");

            return await ReplaceText(prefix, text, new List<Domain.Entities.CMDB.Attributes.AttributeDefinition>(), item, baseUrl);
        }

        protected async override Task<string> ReplaceText(string prefix, string text, List<Domain.Entities.CMDB.Attributes.AttributeDefinition> attributes, OrganizationalStructure? item, string baseUrl)
        {
            text = text.Replace(prefix + "Name}", item?.Name ?? "");
            text = text.Replace(prefix + "FullPathName}", item?.FullPathName ?? "");
            text = text.Replace(prefix + "Description}", item?.Description ?? "");
            text = text.Replace(prefix + "IdentificationNumber}", item?.IdentificationNumber ?? "");
            // This check also holds for text that only has ManagedByUserGroup placeholders, so the
            // person pass runs then too, given the manager's id, which is null when item is null.
            if (text.Contains(prefix + "ManagedBy"))
                text = await (new PersonPlaceholderReplacer(_context).Replace(prefix + "ManagedBy.", text, item?.ManagedById));

            // ManagedByUserGroup.Name — first group
            if (text.Contains(prefix + "ManagedByUserGroup.Name}"))
            {
                var managedByGroupName = "";
                // Only one group id exists here, so the name list has at most one entry; without
                // an id the placeholder becomes an empty string.
                if (item?.ManagedByUserGroupId != null)
                {
                    var groupNames = await GetUserGroupDisplayNames(new List<Guid> { item.ManagedByUserGroupId.Value });
                    managedByGroupName = groupNames.FirstOrDefault() ?? "";
                }
                text = text.Replace(prefix + "ManagedByUserGroup.Name}", managedByGroupName);
            }

            // RelatedUserGroups.All.Name — all groups, comma separated
            if (text.Contains(prefix + "RelatedUserGroups.All.Name}"))
            {
                string? relatedGroupNames = "";
                // With no item the id list is empty and the placeholder becomes an empty string;
                // for groups named "A" and "B" it becomes "A, B".
                var relatedUserGroupIds = item != null ? await _context.OrganizationalStructuresRepository
                    .GetOrganizationalStructureRelatedUserGroupIds(item.Id) : new List<Guid>();
                if (relatedUserGroupIds != null && relatedUserGroupIds.Any())
                {
                    var groupNames = await GetUserGroupDisplayNames(relatedUserGroupIds);
                    relatedGroupNames = string.Join(", ", groupNames);
                }
                text = text.Replace(prefix + "RelatedUserGroups.All.Name}", relatedGroupNames);
            }

            // IdentificationNumber.LookingUpHierarchically
            text = await text.ReplacePlaceholderIfContainsAsync(
                prefix + "IdentificationNumber.LookingUpHierarchically}",
                item, async (os) => await _context.OrganizationalStructuresRepository
                .GetOrganizationalStructureIdentificationNumber_LookingUpHierarchically(os.Id));

            // IdentificationNumber.HierarchyLevel:{num}
            if (text.Contains(prefix + "IdentificationNumber.HierarchyLevel:"))
            {
                // Escaping makes prefix characters match literally; for
                // "{OS.IdentificationNumber.HierarchyLevel:2}" with prefix "{OS." group 1 captures
                // "2".
                var hierarchyMatches = Regex.Matches(text, Regex.Escape(prefix) + @"IdentificationNumber\.HierarchyLevel:(\d+)\}");
                if (hierarchyMatches.Any(x => x.Success))
                {
                    foreach (Match match in hierarchyMatches.Where(x => x.Success))
                    {
                        // int.Parse throws OverflowException when the digits exceed the int range.
                        int hierarchyLevel = int.Parse(match.Groups[1].Value);
                        string levelIdValue = "";
                        if (item != null)
                        {
                            levelIdValue = await _context.OrganizationalStructuresRepository
                                .GetOrganizationalStructureIdentificationNumber_OnHierarchyLevel(item.Id, hierarchyLevel);
                        }
                        // Replace swaps every copy of the match, so a repeated placeholder is
                        // filled on its first match and later matches find nothing left; a null
                        // lookup result becomes an empty string.
                        text = text.Replace(match.Value, levelIdValue ?? "");
                    }
                }
            }

            // Runs after the named placeholders, filling the bare form with the name or an empty
            // string.
            text = text.Replace(prefix + "}", item?.Name ?? "");
            return text;
        }

        /// <summary>
        /// Fetches names one repository call per id, keeping the order of the given ids.
        /// </summary>
        private async Task<List<string>> GetUserGroupDisplayNames(List<Guid> userGroupIds)
        {
            var result = new List<string>();
            foreach (var userGroupId in userGroupIds)
            {
                result.Add((await _context.UserGroupRepository.GetUserGroupName(userGroupId)));
            }
            return result;
        }

        private async Task<string?> GetDictionaryValue(Guid? id, Guid? valueId)
        {
            // Returns the Value of the dictionary entry whose Id equals valueId, or an empty
            // string when either id is null or no entry matches.
            if (id != null && valueId != null)
            {
                var definitionResult = await _context.DictionaryDefinitionRepository.GetAsync(id.Value, new DataQuery().AddWith(nameof(DictionaryDefinition.Values)));
                if (definitionResult != null)
                {
                    var definition = definitionResult.Data.FirstOrDefault();
                    var index = definition?.Values.FirstOrDefault(x => x.Id == valueId)?.Value;
                    return index ?? string.Empty;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds a new DataQuery with nothing added; text does not change it.
        /// </summary>
        internal static DataQuery BuildAssetGetDataQuery(string text)
        {
            var query = new DataQuery();
            return query;
        }
    }
}
