/*
 * Failed authentication outcome carrying the reason passed at construction; the reason stays
 * settable afterwards.
 */
using Pelbefen.BusinessLogic.CMDB.Common.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.BusinessLogic.Core.Models;
public class FailedAuthenticationResultBO : AuthenticationResultBO
{
    public FailedAuthenticationResultBO(
        FailedAuthenticationReason failReason) : base()
    {
        FailReason = failReason;
    }
    public FailedAuthenticationReason FailReason { get; set; }
}
