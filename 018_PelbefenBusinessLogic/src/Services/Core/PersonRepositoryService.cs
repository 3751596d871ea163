/*
 * Saves a Person after recomputing its DisplayValue from the configured display mask. The context
 * and placeholder replacement come from the PersonAction base class.
 */
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
namespace Pelbefen.BusinessLogic.Services.Core;

public class PersonRepositoryService : PersonAction
{
	const string PersonDisplayValueMaskDefault	= "{Person.FullName} ({Person.UserLogins})";

	private Person person;

	private List<Domain.Entities.CMDB.Attributes.AttributeDefinition> attributeDefinitions;
	
	public PersonRepositoryService(
		DAOContext context,
		Person person
	   ) : base (person.Id, context)
	{
		this.person = person;
	}

	public async Task AddAsync()
	{
		await UpdatePersonDisplayValue();

		await context.PersonDAORepository.AddAsync(person);
	}

	public async Task EditAsync()
	{
		await UpdatePersonDisplayValue();

		await context.PersonDAORepository.EditAsync(person);
	}

	
	public async Task EditPersonOrganizationalStructures()
	{
		var organizationalUnits = await context.OrganizationPersonRepository.GetAllPersonOrganizationalUnitNames(person.Id);
		

		// Joins the unit names with commas, then saves through a new service instance so the
		// display value is recomputed as well.
		person.OrganizationalStructures = string.Join(",", organizationalUnits);
		
		await new PersonRepositoryService(context, person).EditAsync();
	}


	private async Task UpdatePersonDisplayValue()
	{

		var personDisplayValueMask = await context.Configuration.GetValueByKey(Pelbefen.Shared.ConfigurationKey.PersonListDisplayValueMask, "");

		// An empty or default mask uses a fixed format with "-" for missing logins, so a person
		// with no UserLogins shows as "FullName (-)". Any other mask has its placeholders replaced
		// and the result trimmed.
		if (string.IsNullOrEmpty (personDisplayValueMask) || personDisplayValueMask == PersonDisplayValueMaskDefault)
		{
			person.DisplayValue = person.FullName + " (" + (person.UserLogins ?? "-") + ")";
		}
		else
		{
			var result          = await ReplaceTextPlaceholderFields(personDisplayValueMask, person);
			
			person.DisplayValue = result.Trim();
		}
		
	}

}
