/*
 * Pairs a Person with an absence flag, one optional substitute and a Substitutes list that starts
 * null.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Users;

public class AssignablePerson : BaseModel
{
  public Person Person { get; set; }
  public bool IsAbsent { get; set; }

  public Person? Substitute { get; set; }
  public List<Person> Substitutes { get; set; }
}
