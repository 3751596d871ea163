/*
 * Update request carrying a password and a flag marking it as automatically generated, for a
 * validity check.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person.Commands;

namespace Pelbefen.Web.DTO.Core.UserLogin.Commands;

public class CheckIsValidPasswordCommand : UpdateCommand
{
    public bool IsPasswordAutomaticallyGenerated { get; set; }
    public string Password { get; set; }
}
