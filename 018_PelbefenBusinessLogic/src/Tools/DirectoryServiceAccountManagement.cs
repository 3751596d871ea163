/*
 * Manages Active Directory accounts with one set of domain credentials given at construction. Each
 * public method opens its own connection and closes it before returning, so there is no call order
 * to follow and no state beyond the credentials. It adds and removes group members, creates users
 * and writes extra attributes onto them, checks and disables accounts, and tests whether any user
 * holds a given attribute value.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Text.RegularExpressions;

namespace Pelbefen.BusinessLogic.Tools
{
    internal class DirectoryServiceAccountManagement
    {

        protected string domainName { get; set; }
        protected string userName { get; set; }
        protected string password { get; set; }
        public DirectoryServiceAccountManagement(string domainName, string userName, string password)
        {
            this.domainName = domainName;
            this.userName = userName;
            this.password = password;
        }

        public void AddMemberToGroup(string groupDn, string userDn)
        {
            using (var ctx = new PrincipalContext(ContextType.Domain, domainName, userName, password))
            {
                var group = GroupPrincipal.FindByIdentity(ctx, IdentityType.DistinguishedName, groupDn);

                if (!group.Members.Any(x => x.DistinguishedName.Equals(userDn, StringComparison.OrdinalIgnoreCase)))
                {
                    group.Members.Add(ctx, IdentityType.DistinguishedName, userDn);
                    group.Save();
                }
            }
        }

        public void RemoveMemberFromGroup(string groupDn, string userDn)
        {
            using (var ctx = new PrincipalContext(ContextType.Domain, domainName, userName, password))
            {
                var group = GroupPrincipal.FindByIdentity(ctx, IdentityType.DistinguishedName, groupDn);
                group.Members.Remove(ctx, IdentityType.DistinguishedName, userDn);
                group.Save();
            }
        }

        /// <summary>
        /// Each key is used directly as a directory attribute name and its value replaces the
        /// stored one; all changes go out in one commit.
        /// </summary>
        private void UserApplyMappings(UserPrincipalEx user, Dictionary<string, string> mappings)
        {
            if (mappings == null || mappings.Count == 0)
            {
                //brak mapowania do zrobienia
                return;
            }

            // The underlying entry exposes attributes that the principal object has no properties
            // for.
            DirectoryEntry entry = (DirectoryEntry)user.GetUnderlyingObject();
            foreach (var item in mappings)
            {
                entry.Properties[item.Key].Value = item.Value;
            }
            entry.CommitChanges();
        }

        public UserPrincipalEx AddUserToDomain(DomainUser domainUser, Dictionary<string, string> mappings)
        {
            // Binding the context to the user's container places the new account in that
            // container.
            using (var ctx = new PrincipalContext(ContextType.Domain, domainName, domainUser.Container, userName, password))
            {
                // The last argument creates the account disabled.
                UserPrincipalEx user = new UserPrincipalEx(ctx, domainUser.Login, domainUser.Password, false);
                user.GivenName = domainUser.GivenName;
                user.Surname = domainUser.SurName;
                user.DisplayName = domainUser.DisplayName;

                // Optional fields are set only when non-empty, so blank input leaves those
                // attributes unset.
                if (!string.IsNullOrEmpty(domainUser.UserPrincipalName)) user.UserPrincipalName = domainUser.UserPrincipalName;
                if (!string.IsNullOrEmpty(domainUser.Department)) user.Department = domainUser.Department;
                if (!string.IsNullOrEmpty(domainUser.Location)) user.PhysicalDeliveryOfficeName = domainUser.Location;
                if (!string.IsNullOrEmpty(domainUser.Email)) user.EmailAddress = domainUser.Email;

                user.SetPassword(domainUser.Password);
                // Mappings are applied only after this save, in a second commit to the stored
                // object.
                user.Save();

                if (mappings != null && mappings.Count > 0)
                {
                    UserApplyMappings(user, mappings);
                }

                return user;
            }
        }

        public bool IsUserEnabled(string samAccountName)
        {
            using (var ctx = new PrincipalContext(ContextType.Domain, domainName, userName, password))
            using (var user = UserPrincipal.FindByIdentity(ctx, IdentityType.SamAccountName, samAccountName))
            {
                // A missing account, or one whose enabled state is unknown, counts as not enabled.
                return user?.Enabled == true;
            }
        }

        public bool DisableUser(string samAccountName)
        {
            using (var ctx = new PrincipalContext(ContextType.Domain, domainName, userName, password))
            using (var user = UserPrincipal.FindByIdentity(ctx, IdentityType.SamAccountName, samAccountName))
            {
                // Returns true only when this call disabled the account. A second call on the same
                // account finds it already disabled and returns false.
                if (user == null || user.Enabled != true)
                    return false;

                user.Enabled = false;
                user.Save();

                return true;
            }
        }

        public bool UserExistsByAttribute(string attributeName, string attributeValue)
        {
            // Checks run in this order, so an empty name is reported before a null value.
            if (string.IsNullOrWhiteSpace(attributeName))
            {
                throw new ArgumentException("Nazwa atrybutu nie może być pusta.", nameof(attributeName));
            }

            if (attributeValue == null)
            {
                throw new ArgumentNullException(nameof(attributeValue));
            }

            // Atrybut LDAP powinien zawierać wyłącznie znaki alfanumeryczne i myślnik
            if (!Regex.IsMatch(attributeName, @"^[a-zA-Z][a-zA-Z0-9-]*$"))
            {
                // Allows a letter followed by letters, digits or hyphens. For example "mail"
                // passes, but "mail)" is rejected before it can reach the filter.
                throw new ArgumentException("Nieprawidłowa nazwa atrybutu LDAP.", nameof(attributeName));
            }

            // Escapes filter characters as backslash plus hex code. The backslash is replaced
            // first, because the later escapes add backslashes that must not be escaped again. For
            // example "a*b" becomes "a\2ab", but with the star replaced first the result would be
            // "a\5c2ab".
            string sanitizedValue = attributeValue
                .Replace("\\", "\\5c")
                .Replace("*", "\\2a")
                .Replace("(", "\\28")
                .Replace(")", "\\29")
                .Replace("\0", "\\00");

            using (var ctx = new PrincipalContext(ContextType.Domain, domainName, userName, password))
            using (var entry = new DirectoryEntry($"LDAP://{domainName}", userName, password))
            using (var searcher = new DirectorySearcher(entry))
            {
                // For attribute "mail" and value "x" this gives
                // (&(objectCategory=person)(objectClass=user)(mail=x)).
                searcher.Filter =
                    $"(&(objectCategory=person)(objectClass=user)" +
                    $"({attributeName}={sanitizedValue}))";

                searcher.SearchScope = SearchScope.Subtree;
                // Only existence matters, so the search stops after the first match.
                searcher.SizeLimit = 1;

                return searcher.FindOne() != null;
            }
        }
    }
}
