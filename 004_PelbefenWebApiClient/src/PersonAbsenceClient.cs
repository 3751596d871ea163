/*
 * Client for person absences at "api/core/personAbsences", with create, update and list from
 * NewBaseClient. Three chainable methods each pass one related name to AddWith and return this, so
 * they can be combined before a base fetch.
 */
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.DTO.Core.PersonAbsence;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Commands;
using Pelbefen.Web.DTO.CMDB.PersonAbsence.Queries;

namespace Pelbefen.Web.ApiClient
{
	public class PersonAbsenceClient(WebApiClient apiClient) : NewBaseClient<
		PersonAbsenceDto
		, CreatePersonAbsenceCommand
		, UpdatePersonAbsenceCommand
		, GetPersonAbsencesListQuery
	>(apiClient, "api/core/personAbsences")
	{
		/// <summary>
		/// Registers "Person". The other two methods add "Substitute" and "AbsenceType" the same
		/// way.
		/// </summary>
		public PersonAbsenceClient WithPerson()
		{
			AddWith("Person");
			return this;
		}


		public PersonAbsenceClient WithSubstitute()
		{
			AddWith("Substitute");
			return this;
		}


		public PersonAbsenceClient WithAbsenceType()
		{
			AddWith("AbsenceType");
			return this;
		}
	}
}
