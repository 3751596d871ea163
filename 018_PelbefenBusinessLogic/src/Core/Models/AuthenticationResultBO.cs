/*
 * Common base for authentication outcomes; the protected constructor allows only derived results.
 */
using Pelbefen.BusinessLogic.CMDB.Common.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.BusinessLogic.Core.Models;
public abstract class AuthenticationResultBO
{
    protected AuthenticationResultBO()
    {
    }
}
