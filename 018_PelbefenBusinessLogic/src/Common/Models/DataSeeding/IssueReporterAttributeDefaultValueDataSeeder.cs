/*
 * Looks up the IssueReporter attribute and loads every form attribute that uses it, with a default
 * DataQuery. It then rewrites each one's DefaultValue JSON so SpecialValue holds the
 * logged-in-user marker, saving all edits in one commit.
 */
using Newtonsoft.Json;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Sets SpecialValue to LoggedInUser in the default value of every form attribute that uses the
    /// Reporter attribute.
    /// </summary>
    public class IssueReporterAttributeDefaultValueDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DataAccess.Core.Context.DAOContext context)
        {
            var attributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueReporter);
            // .Value requires the IssueReporter attribute to have been found.
            var formAttributes = (await context.FormAttributeRepository.GetAllForAttribute(attributeId.Value, new DataQuery())).Data;

            foreach (var formAttribute in formAttributes)
            {
                // A null DefaultValue is treated as an empty JSON object. Other properties survive
                // the round trip, so {"Foo":1} keeps Foo and gains or replaces SpecialValue.
                dynamic settings = JsonConvert.DeserializeObject(formAttribute.DefaultValue ?? "{}");
                settings.SpecialValue = SpecialAttributeValue.LoggedInUser.ToStringValue();
                formAttribute.DefaultValue = JsonConvert.SerializeObject(settings);

                await context.FormAttributeRepository.EditAsync(formAttribute);
            }

            await context.CommitAsync();
        }
    }
}
