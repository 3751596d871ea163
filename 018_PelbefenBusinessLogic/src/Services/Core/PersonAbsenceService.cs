/*
 * Resolves who stands in for an absent person at a given moment by following substitutes through
 * absence records.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.PersonAbsences;


namespace Pelbefen.BusinessLogic.Services.Core;
public class PersonAbsenceService
{
	
	private readonly DAOContext context;

	public PersonAbsenceService(DAOContext context)
	{
		this.context = context;
	}


	/// <summary>
	/// If A is absent with substitute B, B with substitute C, and C is present, the result is C; a
	/// person not absent gives null. At most ten hops are followed, and a repeated substitute stops
	/// the walk.
	/// </summary>
	public async Task<Guid?> GetSubstituteId(Guid personId, DateTime time)
	{
		var visitedPersonIds = new HashSet<Guid>();

		const int maxHops = 10;
		for (int i = 0; i < maxHops; i++)
		{
			var absences = (await context.PersonAbsenceRepository.GetAllAsync(personId, time, time)).Data;

			var personAbsence = absences?.FirstOrDefault();

			if (personAbsence?.SubstituteId == null)
				break;

			personId = personAbsence.SubstituteId.Value;

			if (!visitedPersonIds.Add(personAbsence.SubstituteId.Value))
				break; // circular
		}

		return visitedPersonIds.Count > 0 ? visitedPersonIds.Last() : null;
	}
}
