/*
 * Fills person placeholders in help desk rule action text with values from a person, a list of
 * persons, or their managers and location. The single-person path loads the person by id, reads
 * the base URL setting and passes both to ReplaceText. ReplaceText swaps fixed tokens from entity
 * fields, queries repositories for logins, phones, emails and similar values, and recurses for
 * location structure and manager tokens. The flat-list methods load many persons in one query and
 * join their values into one string. Substituted values go through EscapeIfJson, whose output
 * depends on the flag fixed at construction.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System.Linq;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.DataAccess.Core.Context;
using Task = System.Threading.Tasks.Task;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common.PlaceholderReplacers
{
    public class PersonPlaceholderReplacer : BasePlaceholderReplacer<Person>
    {
        /// <summary>
        /// Set only by the second constructor; when true, substituted values are escaped for use
        /// inside a JSON string.
        /// </summary>
        private readonly bool _replaceForJson;

        public PersonPlaceholderReplacer(DAOContext context) : base(context) { }

        /// <summary>
        /// Chains to the one-argument constructor for base setup, then stores the flag. A call
        /// passing only the context binds to the first constructor, so the flag stays false.
        /// </summary>
        public PersonPlaceholderReplacer(DAOContext context, bool replaceForJson = false) : this(context)
        {
            _replaceForJson = replaceForJson;
        }

        /// <summary>
        /// Reads the base URL setting with an empty default and copies the attributes into a list
        /// before handing both to ReplaceText.
        /// </summary>
        public async Task<string> Replace(string prefix, string text, IEnumerable<AttributeDefinition> attributes, Person person)
        {
            var baseUrl = await _context.Configuration.GetValueByKey(ConfigurationKey.BaseURL, "");
            return await ReplaceText(prefix, text, attributes.ToList(), person, baseUrl);
        }

        protected override async Task<string> ReplaceText(string prefix, string text, List<AttributeDefinition> attributes,
            Person? item, string? baseUrl)
        {
            var result = text;

            // Each token is the prefix, a member name and a closing brace; with prefix "P." the
            // text "Hi P.Name}" becomes "Hi " plus FullName. A null item turns Id into an empty
            // string.
            result = result.Replace(prefix + "Id}", item?.Id.ToString() ?? "");
            result = result.Replace(prefix + "Name}", EscapeIfJson(item?.FullName));
            result = result.Replace(prefix + "FullName}", EscapeIfJson(item?.FullName));
            // The casts keep the concatenation on strings; for a null item it yields a single
            // space.
            result = result.Replace(prefix + "LastName FirstName}", EscapeIfJson(((string?) item?.LastName) + " " + ((string?) item?.FirstName)));
            result = result.Replace(prefix + "DisplayValue}", EscapeIfJson(item?.DisplayValue));
            result = result.Replace(prefix + "UserLogins}", EscapeIfJson(item?.UserLogins));
            result = result.Replace(prefix + "IdentificationNumber}", EscapeIfJson(item?.IdentificationNumber));
            result = result.Replace(prefix + "OrganizationalStructures}", EscapeIfJson(item?.OrganizationalStructures));
            // The null-coalescing operator binds before the conditional, so a null item or a false
            // flag gives an empty string; this value is not escaped.
            result = result.Replace(prefix + "IsVIP.Text}", item?.IsVIP ?? false ? "VIP" : string.Empty);
            // From here each token is paired with a lambda that calls a repository with the
            // person's id, so these values come from separate queries rather than the loaded
            // entity.
            result = await result.ReplacePlaceholderIfContainsAsync(prefix + "UserLogin}", item, async (p) => EscapeIfJson(await _context.UserLoginRepository.GetFirstPersonLogin(p.Id)));
            result = await result.ReplacePlaceholderIfContainsAsync(prefix + "Phone}", item, async (p) => EscapeIfJson(await _context.PersonDAORepository.GetFirstPersonMobilePhone(p.Id)));
            result = await result.ReplacePlaceholderIfContainsAsync(prefix + "EmailAddress}", item, async (p) => EscapeIfJson(await _context.PersonDAORepository.GetFirstPersonEmail(p.Id)));
            result = await result.ReplacePlaceholderIfContainsAsync(prefix + "JobTitle}", item, async (p) => EscapeIfJson(await _context.PersonDAORepository.GetFirstPersonJobTitle(p.Id)));
            result = await result.ReplacePlaceholderIfContainsAsync(prefix + "Department}", item, async (p) => EscapeIfJson(await _context.PersonDAORepository.GetFirstPersonDepartment(p.Id)));
            result = await result.ReplacePlaceholderIfContainsAsync(prefix + "Company}", item, async (p) => EscapeIfJson(await _context.PersonDAORepository.GetFirstPersonCompany(p.Id)));
            // All organizations are fetched and joined with a comma and space.
            result = await result.ReplacePlaceholderIfContainsAsync(prefix + "Organizations}", item, async (p) => EscapeIfJson((await _context.PersonDAORepository.GetAllPersonOrganizations(p.Id)).JoinNonEmpty(", ")));
            
            // The check has no closing brace, so any nested location token triggers it; the nested
            // replacer gets the extended prefix, e.g. "P.LocationStructure." A null item passes a
            // null id onward.
            if (result.Contains(prefix + "LocationStructure"))
            {
                var locationStructureId = item == null ? null : (await _context.PersonDAORepository.GetFirstLocationStructureId(item.Id));
                var personLocationStructureReplacer = new LocationStructurePlaceholderReplacer(_context);
                result = await personLocationStructureReplacer.Replace(prefix + "LocationStructure.", result, locationStructureId);
            }
            
            // Only the first manager id is used. The recursive call loads that person and runs
            // ReplaceText again with "Manager." appended, so chains such as
            // "P.Manager.Manager.Name}" resolve one level per call.
            if (result.Contains(prefix + "Manager"))
            {
                var personManagers = item == null
                    ? new List<System.Guid>()
                    : await _context.PersonDAORepository.GetPersonManagerIds(item.Id, null);
                result = await Replace(prefix + "Manager.", result, 
                    personManagers.FirstOrDefault());
            }
            
            // At the end we wanna replace just [reporterName] without attribute selection
            result = result.Replace(prefix + "}", EscapeIfJson(item?.FullName)); // Must be at the end
    
            return result;  
        }
        
        // 1) Resolve DataQuery
        // 2) Load the person
        // 3) Delegate to the typed Replace with the loaded person
        
        public override async Task<string> Replace(string prefix, string text, Guid? personId)
        {
            // BuildDataQuery ignores the text and returns a default query. A null id or an id with
            // no match leaves person null, and tokens then get empty values.
            var dataQuery = BuildDataQuery(text, "", "");
            var person    = personId != null
                ? (await _context.PersonDAORepository.GetAsNoTrackingAsync([personId.Value], dataQuery)).Data.FirstOrDefault()
                : null;
      
            // No attribute definitions are passed on the single-person path.
            return await Replace(prefix, text, Array.Empty<AttributeDefinition>(), person);
        }

        public async Task<string> ReplaceFlatList(string prefix, string text, IEnumerable<Guid> personIds)
        {
            // All persons are fetched in one no-tracking query; the joined values follow the order
            // the repository returns.
            var dataQuery = BuildDataQuery(text, "", "");
            
            // Get person with DataQuery
            var persons = (await _context.PersonDAORepository.GetAsNoTrackingAsync(personIds.ToList(), dataQuery)).Data;

            var baseUrl = await _context.Configuration.GetValueByKey(ConfigurationKey.BaseURL, "");
            return await ReplaceTextFlatList(prefix, text, new List<AttributeDefinition>(),
                persons, baseUrl);
        }
        
        protected async Task<string> ReplaceTextFlatList(string prefix, string text, List<AttributeDefinition> attributes,
            IEnumerable<Person>? items, string? baseUrl)
        {
            // A null list is treated as empty, so every list token becomes an empty join.
            items ??= Array.Empty<Person>();
            var result = text;

            // Names "A" and "B" give "A, B".
            result = result.Replace(prefix + "Name}", EscapeIfJson(items.Select(x => x.FullName).JoinNonEmpty(", ")));
            result = result.Replace(prefix + "DisplayValueSeparatedByComma}", EscapeIfJson(items.Select(x => x.DisplayValue).JoinNonEmpty(", ")));
            result = result.Replace(prefix + "IdentificationNumbersSeparatedByComma}", EscapeIfJson(items.Select(x => x.IdentificationNumber).JoinNonEmpty(", ")));

            // Logins are fetched only when this token is present, with one query per person.
            if (result.Contains(prefix + "UserLoginsSeparatedByComma}"))
            {
                var currentResult = result;
                var placeholder = prefix + "UserLoginsSeparatedByComma}";
                var listOfEmails = await GetPersonUserLogins(items.Select(x => x.Id));
                result = currentResult.Replace(placeholder, EscapeIfJson(listOfEmails.JoinNonEmpty(", ")));
            }

            // Ids go to the base helper under the "IdsSeparatedBy:" key as strings.
            result = ReplaceSeparatedPlaceholder(result, prefix, "IdsSeparatedBy:", items.Select(x => x.Id.ToString()));

            if (result.Contains(prefix + "EmailAddressesSeparatedBy:"))
            {
                // Fetched contacts are appended to each loaded person's Contacts list, created
                // first if null, so any contacts already on the entity stay in the list; blank
                // addresses are then dropped.
                foreach (var person in items) (person.Contacts ??= new List<Contact>()).AddRange((await _context.ContactRepository.GetAllForPersonAsync(person.Id)).Data);
                var emailAddresses = items.Where(x => x?.Contacts != null).SelectMany(x => x.Contacts)
                    .Where(x => x != null).Select(x => x.EmailAddress).Where(x => !string.IsNullOrWhiteSpace(x));
                result = ReplaceSeparatedPlaceholder(result, prefix, "EmailAddressesSeparatedBy:", emailAddresses);
            }
      
            return result;
        }

        /// <summary>
        /// With the flag off, null becomes an empty string; with it on, the value goes to
        /// EscapeForJsonString.
        /// </summary>
        private string EscapeIfJson(string value)
        {
            return _replaceForJson ? value.EscapeForJsonString() : (value ?? string.Empty);
        }

        /// <summary>
        /// Awaits the task and escapes its result the same way as the string overload.
        /// </summary>
        private async Task<string> EscapeIfJson(Task<string> valueFactory) => EscapeIfJson(await valueFactory);
        
            
        /// <summary>
        /// Same loading as ReplaceFlatList, but without reading the base URL.
        /// </summary>
        public async Task<string> ReplaceRecipientsFlatList(string prefix, string text, IEnumerable<Guid> personIds)
        {
            var dataQuery = BuildDataQuery(text, "", "");
            
            // Get person with DataQuery
            var persons = (await _context.PersonDAORepository.GetAsNoTrackingAsync(personIds.ToList(), dataQuery)).Data;
            return await ReplaceTextRecipientsFlatList(prefix, text, new List<AttributeDefinition>(), persons);
        }
        
        protected async Task<string> ReplaceTextRecipientsFlatList(string prefix, string text, List<AttributeDefinition> attributes,
            IEnumerable<Person>? items)
        {
            items ??= Array.Empty<Person>();
            var result = text;

            // The check lacks the closing brace, but only "EmailAddresses}" is replaced. Addresses
            // are joined with semicolons and not escaped, so "a@x" and "b@y" give "a@x;b@y".
            if (result.Contains(prefix + "EmailAddresses"))
            {
                foreach (var person in items) (person.Contacts ??= new List<Contact>()).AddRange((await _context.ContactRepository.GetAllForPersonAsync(person.Id)).Data);
                var emailAddresses = items.Where(x => x?.Contacts != null).SelectMany(x => x.Contacts)
                    .Where(x => x != null).Select(x => x.EmailAddress).Where(x => !string.IsNullOrWhiteSpace(x));
                result = result.Replace(prefix + "EmailAddresses}", string.Join(";", emailAddresses));
            }
      
            return result;
        }

        // Centralized DataQuery builder
        internal static DataQuery BuildDataQuery(string contents, string subject, string to)
        {
            // Always a new default query, whatever text, subject or recipients are passed.
            return new DataQuery();
        }

        /// <summary>
        /// Queries each id in turn and keeps only non-empty logins, in the order of the ids.
        /// </summary>
        private async Task<List<string>> GetPersonUserLogins(IEnumerable<Guid> personIds)
        {
            var result = new List<string>();

            foreach (var personId in personIds)
            {
                var login = await _context.UserLoginRepository.GetFirstPersonLogin(personId);
                if (!string.IsNullOrEmpty(login))
                {
                    result.Add(login);
                }
            }

            return result;
        }
    }
}
