/*
 * Turns an organization-person DTO into an OrganizationPerson entity and hands it to the
 * OrganizationPersonRepository through the context.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Core.OrganizationPerson;

namespace Pelbefen.BusinessLogic.Services.Core;
/// <summary>
/// Builds organization memberships from a DTO, scoped to the context's DralaDexId rather than
/// any value in the DTO.
/// </summary>
public class OrganizationPersonService
{

	private readonly DAOContext context;

	public OrganizationPersonService(DAOContext context)
	{
		this.context = context;
	}

	/// <summary>
	/// The entity is built first, then added through the repository's AddAsync. This method returns
	/// nothing.
	/// </summary>
	public async Task AddAsync(OrganizationPersonForManipulationDto dto)
	{
		var organizationPerson = GetNewOrganizationPerson(dto);

		await context.OrganizationPersonRepository.AddAsync(organizationPerson);
	}

	/// <summary>
	/// Copies the DTO's person, organization, structure, manager and descriptive fields one to one.
	/// No field is validated or looked up here.
	/// </summary>
	private OrganizationPerson GetNewOrganizationPerson(OrganizationPersonForManipulationDto dto)
	{
		return new()
		{
			DralaDexId         = context.DralaDexId,
			PersonId                = dto.PersonId,
			OrganizationId          = dto.OrganizationId,
			OrganizationalStructureId = dto.OrganizationalStructureId,
			LocationStructureId     = dto.LocationStructureId,
			ManagerId               = dto.ManagerId,
			Department              = dto.Department,
			Location                = dto.Location,
			JobTitle                = dto.JobTitle,
			Company                 = dto.Company,
			CostCenter              = dto.CostCenter,
			Country                 = dto.Country,
		};
	}

}
