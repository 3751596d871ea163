/*
 * Adds no members; it uses only what BaseListQuery defines.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.PersonAbsenceType.Queries
{
  public class GetPersonAbsenceTypesListInLineListQuery : BaseListQuery
  {
  }
}
