/*
 * Successful authentication outcome holding the authenticated user, that user's horizon id and the
 * user's preferences.
 */
using System;
using Pelbefen.BusinessLogic.CMDB.Common.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.BusinessLogic.Core.Models;
using Pelbefen.Domain.Entities.Users;
public class SuccessAuthenticationResultBO : AuthenticationResultBO
{
    public SuccessAuthenticationResultBO(UserLogin authenticatedUser, UserPreferencesBO userPreferences) : base()
    {
        // A null user throws ArgumentNullException. The preferences are not checked and may be
        // null.
        AuthenticatedUser = authenticatedUser ?? throw new ArgumentNullException(nameof(authenticatedUser));
        // Copied once at construction; assigning a different AuthenticatedUser later does not
        // update DralaDexId.
        DralaDexId = authenticatedUser.DralaDexId;
        UserPreferences = userPreferences;
    }
    public UserLogin AuthenticatedUser { get; set; }

    public Guid DralaDexId { get; set; }

    public UserPreferencesBO UserPreferences { get; set; }
}
