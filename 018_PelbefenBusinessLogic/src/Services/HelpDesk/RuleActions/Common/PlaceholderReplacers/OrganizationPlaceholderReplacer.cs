/*
 * Fills organization placeholders in rule-action text. Replace loads the organization by id
 * without change tracking when an id is given. It reads the BaseURL setting and passes both to
 * ReplaceText, which swaps the Name, Description and bare placeholders. With no id, or no matching
 * row, the item stays null, so every placeholder becomes an empty string.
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
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers
{
    public class OrganizationPlaceholderReplacer : BasePlaceholderReplacer<Organization>
    {
        public OrganizationPlaceholderReplacer(DAOContext context) : base(context)
        {
        }

        public async override Task<string> Replace(string prefix, string text, Guid? itemId)
        {
            var getDataQuery = BuildAssetGetDataQuery(text);
            Organization? item = null;

            // Load Item
            if (itemId != null)
            {
                // Only the first row of the result is used; an empty result keeps item null.
                var itemResult = await _context.OrganizationsRepository.GetAsNoTrakckingAsync(itemId.Value, getDataQuery);
                item = itemResult.Data.FirstOrDefault();
            }

            var baseUrl = await _context.Configuration.GetValueByKey(ConfigurationKey.BaseURL, "");

            // Organizations take no attribute definitions here, so an empty list is passed.
            return await ReplaceText(prefix, text, new List<Domain.Entities.CMDB.Attributes.AttributeDefinition>(), item, baseUrl);
        }

        protected async override Task<string> ReplaceText(string prefix, string text, List<Domain.Entities.CMDB.Attributes.AttributeDefinition> attributes, Organization? item, string baseUrl)
        {
            text = text.Replace(prefix + "Name}", item?.Name ?? "");
            text = text.Replace(prefix + "Description}", item?.Description ?? "");
            // With prefix "{Org." the bare form is "{Org.}", which gets the name just as
            // "{Org.Name}" does; for a null item both become empty.
            text = text.Replace(prefix + "}", item?.Name ?? ""); // Default  the name
            return text;
        }

        private async Task<string?> GetDictionaryValue(Guid? id, Guid? valueId)
        {
            // Both ids are required. Returns the Value of the dictionary entry whose Id equals
            // valueId, or an empty string when either id is null or no entry matches.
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
