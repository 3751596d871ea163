/*
 * Seeds the mobile agent account in stages, each committed before the next begins. First, four
 * configuration entries (FCMSenderId, FCMServerKey, MobileAgentLogin and MobileAgentPassword) are
 * added when their keys are absent. Then a Person is added, followed by a UserIdentity holding the
 * role with the Admin_Role system code. Last comes a UserLogin named mobile.agent, linked to that
 * identity, whose password is the value generated here for the MobileAgentPassword entry.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class MobileAgentConfigurationSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            Configuration senderID = new Configuration() { Key = "FCMSenderId", Value = "YOUR_FCM_SENDER_ID" };
            Configuration serverKey = new Configuration() { Key = "FCMServerKey", Value = "YOUR_FCM_SERVER_KEY" };
            Configuration login = new Configuration() { Key = "MobileAgentLogin", Value = "mobile.agent" };
            // The password is a fresh GUID string on every run, and this same object's Value is
            // later handed to SetPassword on the login.
            Configuration password = new Configuration() { Key = "MobileAgentPassword", Value = Guid.NewGuid().ToString() };
            
            // Each key is checked on its own, so an entry already stored keeps its value and only
            // the missing ones are added.
            if(!await context.Configuration.ExistsByKey(senderID.Key))
            {
                await context.Configuration.AddAsync(senderID);
            }
            if (!await context.Configuration.ExistsByKey(serverKey.Key))
            {
                await context.Configuration.AddAsync(serverKey);
            }
            if (!await context.Configuration.ExistsByKey(login.Key))
            {
                await context.Configuration.AddAsync(login);
            }
            if (!await context.Configuration.ExistsByKey(password.Key))
            {
                await context.Configuration.AddAsync(password);
            }

            // Saves the configuration entries before any account entity is created.
            await context.CommitAsync();



            // UserLogins holds the same text as the login's Username and the MobileAgentLogin
            // value.
            Person sign_agentPerson = new Person() { FirstName = "Mobile", LastName = "Agent", UserLogins = "mobile.agent" };
            PersonRepositoryService backupU = new PersonRepositoryService(context, sign_agentPerson);
            await backupU.AddAsync();
            await context.CommitAsync();



            // roleId.Value throws InvalidOperationException when no role has the Admin_Role system
            // code, and this happens after the Person has already been committed.
            Guid? roleId = await context.Roles.GetRoleIdBySystemCode(SystemTypeCode.Admin_Role);
            UserIdentity sign_agentUserIdentity = new UserIdentity() { Id = Guid.NewGuid(), Name = "#Default", Person = sign_agentPerson };
            sign_agentUserIdentity.UpdateRoles(new List<Guid>() { roleId.Value });
            await context.UserIdentityRepository.AddAsync(sign_agentUserIdentity);
            await context.CommitAsync();

            // The login points to the identity both through its UserIdentity list and through
            // DefaultUserIdentityId, which is why the identity's Id was set explicitly when it was
            // built.
            UserLogin sign_agentUserLogin = new UserLogin()
            {
                ProviderName = "Database",
                Username = "mobile.agent",
                UserIdentity = new List<UserIdentity>() { sign_agentUserIdentity },
                DefaultUserIdentityId = sign_agentUserIdentity.Id
            };

            sign_agentUserLogin.SetPassword(password.Value);
            await context.UserLoginRepository.AddAsync(sign_agentUserLogin);
            await context.CommitAsync();




            return;
        }
    }
}
