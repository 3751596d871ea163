/*
 * MediatR request naming persons to log out; the handler returns a bool, and PersonIds is null
 * unless set.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Person.Commands
{
  public class PersonForceLogoutCommand : IRequest<bool>
  {
    public List<Guid> PersonIds { get; set; }
  }
}
