/*
 * Links a manager Person to an optional deputy Person, by id and by navigation, with a flag
 * marking the link as temporal.
 */
using Pelbefen.Domain.Entities.Common;
using System;
using System.Security.AccessControl;

namespace Pelbefen.Domain.Entities.Users
{
  public class DeputyManager : BaseModel
  {
    public Guid ManagerId { get; set; }
    public Person Manager { get; set; }
    public Guid? DeputyId { get; set; }
    public Person? Deputy { get; set; }
    public bool IsTemporal { get; set; }


  }


}
