/*
 * Drives the console's users-and-access screens end to end over HTTP, with each test acting as one
 * or more browsers from the shared fixture. The helpers at the bottom build most setups.
 * CreateRoleAsync makes a role, CreateLoginAsync gives a new person a login holding it, and
 * SignInAsync or SignInWithOnlyAsync then sign that login into a fresh browser. PostJsonAsync and
 * RowsAsync send form-encoded fields built by Form and parse the JSON answer, with RowsAsync
 * returning a grid's Data array. All tests share one console, so records and settings from one
 * test stay for the next. That is why names are distinct, some carrying a random suffix, and why
 * the forced password change is switched off again in a finally block.
 */
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>Users and access (job 12) through the console: sign-in paths, logins, identities, groups, roles, conditional groups, audit.</summary>
[Collection("Web programs")]
public class UsersAccessConsoleTests
{
    /// <summary>
    /// Password that CreateLoginAsync gives every login it makes, so tests sign those logins in
    /// with it. It is internal because other test classes reuse it.
    /// </summary>
    internal const string Password = "Secret123!Secret123!";
    /// <summary>
    /// Fixture shared by the "Web programs" collection and injected by xUnit. Every test in the
    /// collection sees the same console and its stored data.
    /// </summary>
    private readonly WebConsoleFixture console;

    public UsersAccessConsoleTests(WebConsoleFixture console)
    {
        this.console = console;
    }

    /// <summary>
    /// Grants a new role a single permission, checks the grant was stored, then shows that a login
    /// holding only that role is refused the roles screen while the admin is not.
    /// </summary>
    [Fact]
    public async Task Role_WithFewerPermissions_IsSavedWithItsGrant_AndALoginHoldingIt_IsRefusedTheRolesScreen()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        var role = await CreateRoleAsync(admin, "FK limited role");

        var details = await admin.GetStringAsync($"/Roles/Details/{role}");
        // Takes the value of the first grantedPermissions checkbox in page order. Any one
        // permission serves, as long as it is a single one.
        var firstPermission = Regex.Match(details, "name=\"grantedPermissions\" value=\"([^\"]+)\"").Groups[1].Value;
        // One grantedPermissions field is posted, so the check below can expect exactly that
        // permission to come back ticked.
        var grant = await admin.PostAsync("/Roles/AssignPermissions", Form(("roleId", role), ("grantedPermissions", firstPermission), ("skipApiPermissions", "true")));
        Assert.Equal(HttpStatusCode.NoContent, grant.StatusCode);
        // The pattern requires checked="checked" right after the value, so it matches only ticked
        // boxes. Assert.Single then proves the role holds one permission and no other.
        var granted = Regex.Matches(await admin.GetStringAsync($"/Roles/Details/{role}"), "name=\"grantedPermissions\" value=\"([^\"]+)\" checked=\"checked\"");
        Assert.Equal(firstPermission, Assert.Single(granted).Groups[1].Value);

        var login = await CreateLoginAsync(admin, "fk.limited", role);
        using var user = await SignInAsync("fk.limited", Password);
        var roles = await user.GetAsync("/Roles");
        // The browser returns redirects instead of following them, so a refusal shows as a 302
        // whose Location points at the access-denied page.
        Assert.Equal(HttpStatusCode.Redirect, roles.StatusCode);
        Assert.Contains("/Accounts/AccessDenied", roles.Headers.Location!.OriginalString);
        // Control check: the admin still reaches /Roles, so the refusal comes from the limited
        // role and not from the page being unavailable.
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync("/Roles")).StatusCode);
        // The login id comes from the Data property of the create answer, parsed as a Guid.
        Assert.NotEqual(Guid.Empty, login);
    }

    /// <summary>
    /// Creates a login, proves it signs in, resaves it through its edit form with Disabled set, and
    /// shows that the same credentials are then refused.
    /// </summary>
    [Fact]
    public async Task Person_IsGivenALogin_ThatSignsIn_AndOnceBlocked_IsRefused()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        var role = await CreateRoleAsync(admin, "FK login role");
        var login = await CreateLoginAsync(admin, "fk.blocked", role);
        // SignInAsync asserts a redirect, so this line alone proves the login works before it is
        // blocked. The browser is disposed at once.
        using (await SignInAsync("fk.blocked", Password)) { }

        var form = await admin.GetStringAsync($"/UserLogins/Edit/{login}");
        // The edit form carries the default identity's id and the person's id in hidden inputs,
        // and the resave below needs both.
        var identity = Regex.Match(form, "name=\"DefaultUserIdentity.Id\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        var person = Regex.Match(form, "name=\"PersonId\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        // The post repeats the login's fields as the edit form holds them, with Login.Disabled set
        // to true. The one identity id fills the identities list, the default identity id and the
        // default identity's own Id.
        var saved = await PostJsonAsync(admin, "/UserLogins/Edit", ("Login.Id", login.ToString()), ("PersonId", person), ("Login.Username", "fk.blocked"),
            ("Login.ProviderName", "Database"), ("Login.Roles", role), ("Login.UserIdentitiesIds", identity), ("Login.DefaultUserIdentityId", identity),
            ("DefaultUserIdentity.Id", identity), ("DefaultUserIdentity.Name", "#Default"), ("DefaultUserIdentity.PersonId", person), ("Login.Disabled", "true"));
        Assert.True(saved.GetProperty("Succeed").GetBoolean());

        // The logins grid confirms that the Disabled flag was stored for this username.
        var row = (await RowsAsync(admin, "/UserLogins/All")).Single(x => x.GetProperty("Username").GetString() == "fk.blocked");
        Assert.True(row.GetProperty("Disabled").GetBoolean());
        // A fresh, unsigned browser. The sign-in steps are called directly rather than through
        // SignInAsync, because that helper asserts a redirect and the refusal answers with a page.
        using var browser = console.CreateBrowser();
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Accounts/Login"));
        var refused = await WebConsoleTests.SignInAsync(browser, page, "fk.blocked", Password);
        // A blocked login gets the same message as a wrong password.
        Assert.Contains("Wrong user or password!", await refused.Content.ReadAsStringAsync());
    }

    /// <summary>
    /// Changes a signed-in login's password, checks that the change ends its session, then signs in
    /// with the new password and signs out.
    /// </summary>
    [Fact]
    public async Task Login_ChangesItsPassword_ItsSessionEnds_AndItSignsInWithTheNewOne_ThenSignsOut()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        await CreateLoginAsync(admin, "fk.changer", await CreateRoleAsync(admin, "FK changer role"));
        using var user = await SignInAsync("fk.changer", Password);

        Assert.Equal(HttpStatusCode.OK, (await user.GetAsync("/Accounts/ChangePassword")).StatusCode);
        // OldPassword, NewPassword and RepeatedPassword are posted as form fields; a successful
        // change answers with a redirect to the sign-in page.
        var changed = await user.PostAsync("/Accounts/ChangePassword", Form(("OldPassword", Password), ("NewPassword", "Changed456!Changed456!"), ("RepeatedPassword", "Changed456!Changed456!")));
        Assert.Contains("/Accounts/Login", changed.Headers.Location!.OriginalString);
        // The same browser asking for /Home is sent to sign-in, which shows that the password
        // change ended the session.
        var ended = await user.GetAsync("/Home");
        Assert.Contains("/Accounts/Login", ended.Headers.Location!.OriginalString);

        using var again = await SignInAsync("fk.changer", "Changed456!Changed456!");
        // Signing out redirects with justLoggedOut=True in the Location.
        var signedOut = await again.GetAsync("/Accounts/Logout");
        Assert.Contains("justLoggedOut=True", signedOut.Headers.Location!.OriginalString);
        // After sign-out, /Home redirects to sign-in again.
        Assert.Contains("/Accounts/Login", (await again.GetAsync("/Home")).Headers.Location!.OriginalString);
    }

    /// <summary>
    /// Turns on the forced change of password at first sign-in and checks that the new login is
    /// shown the first-time change form, that the form accepts a new password, and that the new
    /// password signs in.
    /// </summary>
    [Fact]
    public async Task FirstSignIn_UnderAPolicyThatForcesIt_AsksForANewPassword_ThenSignsInWithIt()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        await CreateLoginAsync(admin, "fk.first", await CreateRoleAsync(admin, "FK first role"));
        // The policy is global to the console that every test shares. The try/finally switches it
        // off again even when an assertion fails.
        await SetForcePasswordChangeAsync(admin, true);
        try
        {
            using var browser = console.CreateBrowser();
            var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Accounts/Login"));
            // The sign-in answer is read as a page: under this policy it holds the first-time
            // change form instead of landing the login in the console.
            var ask = await (await WebConsoleTests.SignInAsync(browser, page, "fk.first", Password)).Content.ReadAsStringAsync();
            Assert.Contains("action=\"/Accounts/ChangePasswordFirstTime\"", ask);

            // Local reader for a hidden input on that page. The [^"]* pattern also accepts an
            // empty value.
            string Hidden(string name) => Regex.Match(ask, $"name=\"{name}\" type=\"hidden\" value=\"([^\"]*)\"").Groups[1].Value;
            // The post sends back the page's hidden DralaDexId and UserLoginId, with the old
            // password and the repeated new one.
            var changed = await browser.PostAsync("/Accounts/ChangePasswordFirstTime", Form(("DralaDexId", Hidden("DralaDexId")), ("UserLoginId", Hidden("UserLoginId")),
                ("UserLogin", "fk.first"), ("OldPassword", Password), ("NewPassword", "First789!First789!"), ("RepeatedPassword", "First789!First789!")));
            // Success shows as passwordChanged=True in the redirect's Location.
            Assert.Contains("passwordChanged=True", changed.Headers.Location!.OriginalString);
        }
        finally
        {
            await SetForcePasswordChangeAsync(admin, false);
        }
        // This runs after the finally block has switched the policy off, so SignInAsync can expect
        // a plain redirect with the new password.
        using (await SignInAsync("fk.first", "First789!First789!")) { }
    }

    /// <summary>
    /// Tries to create a login whose password is shorter than the policy's minimum and checks that
    /// the refusal names that minimum.
    /// </summary>
    [Fact]
    public async Task Login_WithATooShortPassword_IsRefusedNamingTheConfiguredLength()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        await SetForcePasswordChangeAsync(admin, false); // minimum length 8
        // Reuses the person of the login named "user", so no new person is made for a login that
        // the server refuses.
        var person = (await RowsAsync(admin, "/UserIdentities/All")).First(x => x.GetProperty("UserLoginName").GetString() == "user").GetProperty("PersonId").GetString()!;
        // The first role in the grid is enough, since the create fails on the password.
        var role = (await RowsAsync(admin, "/Roles/All"))[0].GetProperty("Id").GetString()!;

        // The password is four characters, under the minimum of 8 that SetForcePasswordChangeAsync
        // always posts.
        var refused = await PostJsonAsync(admin, "/UserLogins/Create", ("PersonId", person), ("Login.Username", "fk.short"), ("Login.Password", "Ab1!"),
            ("Login.ProviderName", "Database"), ("Login.Roles", role), ("DefaultUserIdentity.Name", "#Default"), ("DefaultUserIdentity.PersonId", person));

        Assert.False(refused.GetProperty("Succeed").GetBoolean());
        // The refusal comes back as HTML in the Html property of a JSON answer whose Succeed is
        // false.
        Assert.Contains("- Minimum password length: 8", refused.GetProperty("Html").GetString());
    }

    /// <summary>
    /// Checks that both logins endpoints refuse a login without login rights, and that the list
    /// endpoint still serves a login that may edit logins.
    /// </summary>
    [Fact]
    public async Task LoginsGridAndList_ForALoginWithoutLoginRights_AreRefused_AndTheSelectDialogsListServesALoginEditor()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        // SignInWithOnlyAsync returns a browser signed in with a role holding just this one
        // permission. The using block disposes it.
        using (var other = await SignInWithOnlyAsync(console, admin, Pelbefen.Shared.PermissionCode.AccessToPreviewAttributeList))
        {
            // The two endpoints refuse differently: the grid endpoint redirects to the
            // access-denied page, while the list endpoint answers 403 Forbidden.
            Assert.Contains("/Accounts/AccessDenied", (await other.PostAsync("/UserLogins/AllForGrid", Form())).Headers.Location?.OriginalString);
            Assert.Equal(HttpStatusCode.Forbidden, (await other.PostAsync("/UserLogins/AllForList", Form())).StatusCode);
        }
        // The select-login dialog, open to a login editor, still lists the logins.
        using (var editor = await SignInWithOnlyAsync(console, admin, Pelbefen.Shared.PermissionCode.PossibilityToEditUserLogin))
            Assert.Contains(await RowsAsync(editor, "/UserLogins/AllForList"), x => x.GetProperty("Username").GetString() == "admin");
    }

    /// <summary>
    /// Opens the sign-in page with the inactivity flag and a return URL and checks that the page
    /// explains the sign-out and still offers the password field.
    /// </summary>
    [Fact]
    public async Task SignInPage_ReachedFromAnExpiredSessionLink_SaysSo()
    {
        using var browser = console.CreateBrowser();
        // FollowAsync follows the redirects and returns the final status and page text.
        var (status, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Accounts/Login?inactivityTimeout=true&returnUrl=%2FUserLogins"));
        Assert.Equal(HttpStatusCode.OK, status);
        Assert.Contains("You have been logged out due to inactivity", page);
        Assert.Contains("name=\"Password\"", page);
    }

    /// <summary>
    /// Renames the default identity of a new login, gives it a role, and checks both changes in the
    /// identities grid.
    /// </summary>
    [Fact]
    public async Task Identity_IsRenamedAndGivenARole_AndShownSoInTheIdentitiesGrid()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        var role = await CreateRoleAsync(admin, "FK identity role");
        await CreateLoginAsync(admin, "fk.identity", role);
        // CreateLoginAsync makes one default identity, so exactly one identity row belongs to this
        // login.
        var identity = (await RowsAsync(admin, "/UserIdentities/All")).Single(x => x.GetProperty("UserLoginName").GetString() == "fk.identity");
        var id = identity.GetProperty("Id").GetString()!;
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync($"/UserIdentities/Details/{id}")).StatusCode);

        var form = await admin.GetStringAsync($"/UserIdentities/Edit/{id}");
        // The identity edit form holds the tenant id in a hidden ImageUpload.DralaDexId input, and
        // the post sends it back.
        var tenant = Regex.Match(form, "name=\"ImageUpload.DralaDexId\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value;
        var saved = await PostJsonAsync(admin, "/UserIdentities/Edit", ("Identity.Id", id), ("Identity.PersonId", identity.GetProperty("PersonId").GetString()!),
            ("Identity.Name", "FK renamed identity"), ("SelectedRoles", role), ("ImageUpload.DralaDexId", tenant));
        // This endpoint answers with isValid, not Succeed. JsonElement.GetProperty matches names
        // case-sensitively, so each endpoint's exact spelling is used.
        Assert.True(saved.GetProperty("isValid").GetBoolean());

        var row = (await RowsAsync(admin, "/UserIdentities/All")).Single(x => x.GetProperty("Id").GetString() == id);
        Assert.Equal("FK renamed identity", row.GetProperty("Name").GetString());
        // The grid shows the identity's role by name.
        Assert.Equal("FK identity role", row.GetProperty("UserRoleName").GetString());
    }

    /// <summary>
    /// Creates a user group, adds the person of the "user" login through the assign dialog, and
    /// finds that person in the group's members grid.
    /// </summary>
    [Fact]
    public async Task UserGroup_IsCreated_AndGetsAMember_ShownInItsMembersGrid()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        var created = await PostJsonAsync(admin, "/UserGroups/Create", ("Name", "FK group"), ("GroupType", "0"), ("Description", "FK"));
        Assert.True(created.GetProperty("Succeed").GetBoolean());
        // The group's id is read back from the groups grid by its name. Single requires that name
        // to be unique in the shared console.
        var group = (await RowsAsync(admin, "/UserGroups/All")).Single(x => x.GetProperty("Name").GetString() == "FK group").GetProperty("Id").GetString()!;
        var person = (await RowsAsync(admin, "/UserIdentities/All")).First(x => x.GetProperty("UserLoginName").GetString() == "user").GetProperty("PersonId").GetString()!;

        // GET of the assign dialog for this group, checked only for loading.
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync($"/UserGroups/AssignMember?userGroupId={group}")).StatusCode);
        var assigned = await PostJsonAsync(admin, "/UserGroups/AssignMember", ("UserGroupId", group), ("PersonIds", person));
        // The assign answer spells the flag succeed in lower case, unlike Succeed on create, and
        // GetProperty is case-sensitive.
        Assert.True(assigned.GetProperty("succeed").GetBoolean());
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync($"/UserGroups/Details/{group}")).StatusCode);
        // Rows of the members grid carry the person's id in Id.
        Assert.Contains(await RowsAsync(admin, $"/UserGroups/AllMemebers?userGroupId={group}"), x => x.GetProperty("Id").GetString() == person);
    }

    /// <summary>
    /// Adds two persons to a group with one post and checks that both are listed as members.
    /// </summary>
    [Fact]
    public async Task UserGroup_GetsTwoMembersInOnePost_AndListsBoth()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        Assert.True((await PostJsonAsync(admin, "/UserGroups/Create", ("Name", "FK pair group"), ("GroupType", "0"), ("Description", "FK"))).GetProperty("Succeed").GetBoolean());
        var group = (await RowsAsync(admin, "/UserGroups/All")).Single(x => x.GetProperty("Name").GetString() == "FK pair group").GetProperty("Id").GetString()!;
        // Identities are listed one row per identity, so a person can appear more than once.
        // Distinct leaves one id per person, and the count of 2 below needs the two logins to
        // belong to different persons.
        var persons = (await RowsAsync(admin, "/UserIdentities/All")).Where(x => x.GetProperty("UserLoginName").GetString() is "admin" or "user").Select(x => x.GetProperty("PersonId").GetString()!).Distinct().ToList();

        // The collection expression spreads one PersonIds field per person after UserGroupId, so a
        // single post carries both ids as repeated fields.
        var assigned = await PostJsonAsync(admin, "/UserGroups/AssignMember", [("UserGroupId", group), .. persons.Select(x => ("PersonIds", x))]);

        // On failure the assertion message shows the raw answer.
        Assert.True(assigned.GetProperty("succeed").GetBoolean(), assigned.GetRawText());
        var members = await RowsAsync(admin, $"/UserGroups/AllMemebers?userGroupId={group}");
        // Counts how many of the posted persons appear among the members; both must be there.
        Assert.Equal(2, persons.Count(x => members.Any(m => m.GetProperty("Id").GetString() == x)));
    }

    /// <summary>
    /// Reaches the import page through the home menu link, checks the import types it offers,
    /// imports one user group there, and finds both the group and the import in their grids.
    /// </summary>
    [Fact]
    public async Task UsersImportPage_FromTheMenu_OffersTheStructureTypes_AndListsAUserGroupImportMadeThere()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        var (_, home) = await WebConsoleTests.FollowAsync(admin, await admin.GetAsync("/"));
        // The href comes from HTML, where & is written as an entity, so it is decoded before it is
        // requested.
        var link = WebUtility.HtmlDecode(Regex.Match(home, "href=\"(/DataFileImport\\?[^\"]*)\"").Groups[1].Value);
        var (status, page) = await WebConsoleTests.FollowAsync(admin, await admin.GetAsync(link));
        Assert.Equal(HttpStatusCode.OK, status);
        // The page's grid reads its imports by the module and business objects the link names.
        var grid = Regex.Match(page, "DataFileImport/All\\?module=(\\d+)\\\\u0026businessObjects=([^\\\\\"]*)");
        var (module, businessObjects) = (grid.Groups[1].Value, Uri.UnescapeDataString(grid.Groups[2].Value));

        var types = Regex.Matches(await admin.GetStringAsync($"/DataFileImport/SelectImportType?module={module}"), "<option value=\"([^\"]+)\"").Select(x => x.Groups[1].Value);
        // The type dialog for this module must offer exactly these three option values, in this
        // order.
        Assert.Equal(new[] { "120", "105", "133" }, types);

        // The random six-character suffix keeps the group name distinct across runs on the shared
        // console.
        var name = "FK imported group " + Guid.NewGuid().ToString("N")[..6];
        // Uploads a spreadsheet with a header row and one data row through a helper of another
        // test class, which returns the stored file's id.
        var fileId = await DashboardsReportsConsoleTests.UploadSpreadsheetAsync(admin, ["Name", "Description"], [name, "From the users page"]);
        // The create form for business object 133 is read field by field and posted back
        // unchanged.
        var form = DashboardsReportsConsoleTests.FormFields(await admin.GetStringAsync($"/DataFileImport/Create?dataFileId={fileId}&module={module}&businessObject=133"));
        var import = (await PostJsonAsync(admin, "/DataFileImport/Create", form.Select(x => (x.Key, x.Value)).ToArray())).GetProperty("DataFileImportId").GetString();
        // DoImport answers with the bare body "true" when it succeeds.
        Assert.Equal("true", await admin.GetStringAsync($"/DataFileImport/DoImport?importId={import}&modelId={Guid.Empty}"));

        Assert.Contains(await RowsAsync(admin, "/UserGroups/All"), x => x.GetProperty("Name").GetString() == name);
        // The import is listed under the same module and businessObjects filter that the page's
        // grid uses.
        Assert.Contains(await RowsAsync(admin, $"/DataFileImport/All?module={module}&businessObjects={businessObjects}"), x => x.GetProperty("Id").GetString() == import);
    }

    /// <summary>
    /// Chooses the user-group import through the type dialog, then imports two files. Each file
    /// holds two groups whose members are the two seeded logins, and every group must list both
    /// persons.
    /// </summary>
    [Fact]
    public async Task UserGroupImport_StartedThroughTheTypeDialog_StoresTwoGroupsWithTwoMembersEach_TwiceOver()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        var dialog = await admin.GetStringAsync("/DataFileImport/SelectImportType?module=2");
        // The option labelled "User groups" is picked from the dialog and posted back. The answer
        // echoes SelectedBusinessObject, which is reused for each import.
        var chosen = await PostJsonAsync(admin, "/DataFileImport/SelectImportType", ("Module", "2"),
            ("SelectedBusinessObject", Regex.Match(dialog, "<option value=\"([^\"]+)\">User groups</option>").Groups[1].Value));
        Assert.True(chosen.GetProperty("Succeed").GetBoolean(), chosen.GetRawText());
        var persons = (await RowsAsync(admin, "/UserIdentities/All")).Where(x => x.GetProperty("UserLoginName").GetString() is "admin" or "user").Select(x => x.GetProperty("PersonId").GetString()!).Distinct().ToList();

        // Two passes with different group names show that a second import of the same kind also
        // stores its groups and members.
        foreach (var file in new[] { "first", "second" })
        {
            // Two groups in one file, each with the two seeded users as members (by their logins).
            var names = new[] { $"FK {file} import group A", $"FK {file} import group B" };
            // The workbook is built in memory with ClosedXML: row 1 holds the headers and rows 2
            // and 3 the two groups.
            using var workbook = new ClosedXML.Excel.XLWorkbook();
            var sheet = workbook.AddWorksheet("Sheet1");
            sheet.Cell(1, 1).Value = "Name"; sheet.Cell(1, 2).Value = "Description"; sheet.Cell(1, 3).Value = "Members";
            // The Members cell lists logins separated by a comma and a space.
            for (var i = 0; i < names.Length; i++) { sheet.Cell(i + 2, 1).Value = names[i]; sheet.Cell(i + 2, 2).Value = "Imported"; sheet.Cell(i + 2, 3).Value = "admin, user"; }
            using var stream = new MemoryStream();
            workbook.SaveAs(stream);
            // Copies the saved workbook bytes into the body of the upload.
            var content = new ByteArrayContent(stream.ToArray());
            // Declares the part as an xlsx spreadsheet by its standard MIME type.
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/vnd.openxmlformats-officedocument.spreadsheetml.sheet");
            // The multipart form field is named dataFileList and carries the file name
            // groups.xlsx.
            var upload = await admin.PostAsync("/DataFileImport/UploadDataFile?type=DataBase", new MultipartFormDataContent { { content, "dataFileList", "groups.xlsx" } });
            // The upload answer's fileId names the stored file for the create form.
            var fileId = JsonDocument.Parse(await upload.Content.ReadAsStringAsync()).RootElement.GetProperty("fileId").GetString();

            // Interpolating a JsonElement of string kind uses its ToString, which gives the bare
            // string value without quotes.
            var form = DashboardsReportsConsoleTests.FormFields(await admin.GetStringAsync($"/DataFileImport/Create?dataFileId={fileId}&module=2&businessObject={chosen.GetProperty("SelectedBusinessObject")}"));
            var import = (await PostJsonAsync(admin, "/DataFileImport/Create", form.Select(x => (x.Key, x.Value)).ToArray())).GetProperty("DataFileImportId").GetString();
            Assert.Equal("true", await admin.GetStringAsync($"/DataFileImport/DoImport?importId={import}&modelId={Guid.Empty}"));

            var groups = await RowsAsync(admin, "/UserGroups/All");
            foreach (var name in names)
            {
                var group = groups.Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString();
                var members = await RowsAsync(admin, $"/UserGroups/AllMemebers?userGroupId={group}");
                // Each of the two seeded persons must be a member of each imported group.
                Assert.All(persons, x => Assert.Contains(members, m => m.GetProperty("Id").GetString() == x));
            }
        }
    }

    /// <summary>
    /// Builds a conditional group with one role condition, then a data access group with an access
    /// level of "any user group", and checks that each is stored and listed.
    /// </summary>
    [Fact]
    public async Task ConditionalGroup_WithARoleCondition_AndADataAccessGroupWithALevel_AreSavedAndListed()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        var role = await CreateRoleAsync(admin, "FK condition role");
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync("/UserConditionDefinitions/SelectType")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync("/UserConditionDefinitions/Create?conditionTypeId=0")).StatusCode);
        // CreateWithNoSave answers with the condition's model instead of storing it. Type names
        // the view model class whose fields (Operator, RoleIds) are posted alongside.
        var condition = await PostJsonAsync(admin, "/UserConditionDefinitions/CreateWithNoSave",
            ("Type", "Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions.UserHasRoleConditionParamsVM"), ("Name", "FK has role"), ("Operator", "IN"), ("RoleIds", role));
        // The indexed field names bind to the first entry of the group's condition list. The
        // model's raw JSON text travels as SerializedObject.
        var saved = await PostJsonAsync(admin, "/UserConditionalGroups/Create", ("Name", "FK conditional group"), ("CheckMode", "0"), ("Module", "0"),
            ("ConditionDefinitionForManipulationList[0].Name", "FK has role"), ("ConditionDefinitionForManipulationList[0].SerializedObject", condition.GetProperty("model").GetRawText()));
        Assert.True(saved.GetProperty("success").GetBoolean());
        var group = (await RowsAsync(admin, "/UserConditionalGroups/All")).Single(x => x.GetProperty("Name").GetString() == "FK conditional group").GetProperty("Id").GetString()!;
        // Exactly one condition is stored with the group, under the name given in the list entry.
        Assert.Equal("FK has role", Assert.Single(await RowsAsync(admin, $"/UserConditionDefinitions/All?conditionalGroupId={group}")).GetProperty("Name").GetString());

        // This answer is not checked; the Single lookup below fails if the data access group was
        // not stored.
        await PostJsonAsync(admin, "/UserConditionalDataAccessGroups/Create", ("Name", "FK data access"), ("AccessLevel", "4"), ("UserConditionalGroupId", group));
        var dataAccess = (await RowsAsync(admin, "/UserConditionalDataAccessGroups/All")).Single(x => x.GetProperty("Name").GetString() == "FK data access").GetProperty("Id").GetString()!;
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync($"/UserConditionalDataAccessGroups/Details/{dataAccess}")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync($"/UserConditionalDataAccessLevels/Select?conditionalDataAccessGroupId={dataAccess}")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync($"/UserConditionalDataAccessLevels/Create?conditionalDataAccessGroupId={dataAccess}&accessLevelType=UserGroupDataAccessLevel")).StatusCode);
        // The level's params view model is named by Type, and Params.AnyUserGroup binds to its
        // flag.
        var level = await PostJsonAsync(admin, "/UserConditionalDataAccessLevels/Create", ("Type", "Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel.UserGroupDataAccessLevelParamsVM"),
            ("UserConditionalDataAccessGroupId", dataAccess), ("Name", "FK all user groups"), ("AccessLevel", "4"), ("Params.AnyUserGroup", "true"));
        Assert.True(level.GetProperty("success").GetBoolean());

        var row = Assert.Single(await RowsAsync(admin, $"/UserConditionalDataAccessLevels/All?conditionalDataAccessGroupId={dataAccess}"));
        // The AccessGranted column holds the level's parameters as serialized JSON, hence the
        // match on the JSON text.
        Assert.Contains("\"AnyUserGroup\":true", row.GetProperty("AccessGranted").GetString());
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync($"/UserConditionalDataAccessLevels/Edit/{row.GetProperty("Id").GetString()}")).StatusCode);
    }

    /// <summary>
    /// Stores a conditional group with one condition and shows that a login with only the
    /// full-access permission is refused its removal, while one with the removal permission removes
    /// it.
    /// </summary>
    [Fact]
    public async Task ConditionDefinition_IsRemovedByALoginHoldingTheRemovalRight_AndNotByOneHoldingOnlyFullAccess()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        // The random suffix keeps the group and role names unique, so the Single lookups hold on
        // the shared console.
        var name = "FK removal group " + Guid.NewGuid().ToString("N")[..6];
        var condition = await PostJsonAsync(admin, "/UserConditionDefinitions/CreateWithNoSave", ("Type", "Pelbefen.Web.Console.Models.HelpDesk.UserConditionDefinition.Conditions.UserHasRoleConditionParamsVM"),
            ("Name", "FK has role"), ("Operator", "IN"), ("RoleIds", await CreateRoleAsync(admin, name + " role")));
        Assert.True((await PostJsonAsync(admin, "/UserConditionalGroups/Create", ("Name", name), ("CheckMode", "0"), ("Module", "0"),
            ("ConditionDefinitionForManipulationList[0].Name", "FK has role"), ("ConditionDefinitionForManipulationList[0].SerializedObject", condition.GetProperty("model").GetRawText()))).GetProperty("success").GetBoolean());
        var group = (await RowsAsync(admin, "/UserConditionalGroups/All")).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
        var id = Assert.Single(await RowsAsync(admin, $"/UserConditionDefinitions/All?conditionalGroupId={group}")).GetProperty("Id").GetString();

        // Full access alone does not grant removal: the Remove request is redirected to the
        // access-denied page.
        using (var full = await SignInWithOnlyAsync(console, admin, Pelbefen.Shared.PermissionCode.FullAccessToSLAConditions))
            Assert.Contains("/Accounts/AccessDenied", (await full.GetAsync($"/UserConditionDefinitions/Remove/{id}")).Headers.Location?.OriginalString);
        using (var remover = await SignInWithOnlyAsync(console, admin, Pelbefen.Shared.PermissionCode.PossibilityToRemoveSLACondition))
        {
            // The remover can also list the group's conditions and sees the one condition.
            Assert.Single(await RowsAsync(remover, $"/UserConditionDefinitions/All?conditionalGroupId={group}"));
            // Removal is a GET that answers 204 No Content.
            Assert.Equal(HttpStatusCode.NoContent, (await remover.GetAsync($"/UserConditionDefinitions/Remove/{id}")).StatusCode);
        }
        // The admin's grid confirms that the condition is gone.
        Assert.Empty(await RowsAsync(admin, $"/UserConditionDefinitions/All?conditionalGroupId={group}"));
    }

    /// <summary>
    /// Checks that the logons audit page loads and that its data lists a sign-in by the login named
    /// admin.
    /// </summary>
    [Fact]
    public async Task AuditOfLogons_ListsTheAdminsSignIn()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync("/AuditLogons")).StatusCode);
        var rows = await RowsAsync(admin, "/AuditLogons/All");
        // Some rows' User may not be a JSON object, so its kind is checked before UserLogins is
        // read; GetProperty on a non-object would throw.
        Assert.Contains(rows, x => x.GetProperty("User").ValueKind == JsonValueKind.Object && x.GetProperty("User").GetProperty("UserLogins").GetString() == "admin");
    }

    /// <summary>
    /// Creates a client organization, registers an account for it anonymously, checks that the
    /// person and login exist, gives the login a role so that it signs in, and shows that the user
    /// name cannot be registered twice.
    /// </summary>
    [Fact]
    public async Task Account_RegisteredForAnOrganization_SignsInWithItsPasswordOnceGivenARole_AndItsUserNameIsThenTaken()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        // The tenant id is read from the hidden DralaDexId input of an anonymous sign-in page.
        var tenant = Regex.Match(await console.CreateBrowser().GetStringAsync("/Accounts/Login"), "name=\"DralaDexId\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
        // A client ("Klient", as seeded), not "our organization", whose first organization other screens take as the seeded one.
        var organizationType = Regex.Match(await admin.GetStringAsync("/Organizations/Create"), "<option value=\"([0-9a-f-]{36})\">Klient<").Groups[1].Value;
        // The create answer gives the organization's id in localId.
        var organization = (await PostJsonAsync(admin, "/Organizations/Create", ("Name", "FK registration organization"), ("OrganizationTypeId", organizationType), ("ImageUpload.DralaDexId", tenant)))
            .GetProperty("localId").GetString()!;

        using var visitor = console.CreateBrowser();
        // The registration link names both the tenant and the organization.
        var register = $"/Accounts/RegisterAccount?tenantId={tenant}&organizationId={organization}";
        var account = new Dictionary<string, string> { ["UserName"] = "fk.registered@example.com", ["Password"] = Password, ["RepeatedPassword"] = Password };
        // The first registration's answer is checked only for holding a DralaDexId field in its
        // Html.
        Assert.Contains("name=\"DralaDexId\"", (string)(await RulesKnowledgeBaseConsoleTests.SubmitAsync(visitor, register, "/Accounts/RegisterAccount", account))["Html"]!);

        // The new person stands in the organization with its login, which signs in with its password once it holds a role.
        var members = JsonDocument.Parse(await admin.GetStringAsync($"/Persons/AllForList?organizationId={organization}")).RootElement.GetProperty("Data");
        // The new organization holds exactly one person, whose login is the registered name.
        Assert.Equal("fk.registered@example.com", Assert.Single(members.EnumerateArray()).GetProperty("Login").GetString());
        var identity = (await RowsAsync(admin, "/UserIdentities/All")).Single(x => x.GetProperty("UserLoginName").GetString() == "fk.registered@example.com");
        var role = await CreateRoleAsync(admin, "FK registered role");
        // Gives the registered login's identity a role through the identity edit form, keeping the
        // name #Default.
        Assert.True((await PostJsonAsync(admin, "/UserIdentities/Edit", ("Identity.Id", identity.GetProperty("Id").GetString()!), ("Identity.PersonId", identity.GetProperty("PersonId").GetString()!),
            ("Identity.Name", "#Default"), ("SelectedRoles", role), ("ImageUpload.DralaDexId", tenant))).GetProperty("isValid").GetBoolean());
        using (await SignInAsync("fk.registered@example.com", Password)) { }

        // The same visitor submitting the same account again is refused because the name is taken.
        Assert.Contains("Given username is already taken!", (string)(await RulesKnowledgeBaseConsoleTests.SubmitAsync(visitor, register, "/Accounts/RegisterAccount", account))["Html"]!);
    }

    /// <summary>
    /// Switches password reset on, requests a reset for an unknown and a known login, follows the
    /// mailed link from the notification queue, and checks that the new password works, the old one
    /// fails and the link is then spent.
    /// </summary>
    [Fact]
    public async Task PasswordReset_RequestedOnItsPage_QueuesTheMailedLink_WhichSetsTheNewPasswordOnce()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        const string user = "fk.reset@example.com", newPassword = "Reset456!Reset456!";
        await CreateLoginAsync(admin, user, await CreateRoleAsync(admin, "FK reset role"));
        // The reset switched on, and the console's own address as the base of the links mailed.
        foreach (var (page, name, value) in new[] { ("/Configurations/Authentication", "IsResetPasswordOn", "true"), ("/Configurations/General", "BaseURL", admin.BaseAddress!.ToString()) })
        {
            // ReadFormAsync reads the settings form's fields; the one field is replaced by its new
            // value and the rest are posted back as read, so the other settings on the page keep
            // their values.
            await admin.PostAsync(page, new FormUrlEncodedContent((await SettingsConsoleTests.ReadFormAsync(admin, page)).Where(x => x.Key != name).Append(new(name, value))));
        }

        using var visitor = console.CreateBrowser();
        // Local builder for the reset form: user name plus the new password twice.
        Dictionary<string, string> Reset(string userName) => new() { ["UserName"] = userName, ["NewPassword"] = newPassword, ["RepeatedNewPassword"] = newPassword };
        Assert.Contains("Given username was not found!", (string)(await RulesKnowledgeBaseConsoleTests.SubmitAsync(visitor, "/Accounts/ResetPassword", "/Accounts/ResetPassword", Reset("fk.nobody@example.com")))["Html"]!);
        // On success the whole Html answer is exactly this sentence, naming the address the link
        // went to.
        Assert.Equal($"Password reset confirmation link has been sent to {user}.",
            (string)(await RulesKnowledgeBaseConsoleTests.SubmitAsync(visitor, "/Accounts/ResetPassword", "/Accounts/ResetPassword", Reset(user)))["Html"]!);

        // The reset mail is found in the notification queue by its recipient, and its Message
        // holds the HTML body.
        var mail = (await RowsAsync(admin, "/NotificationQueue/All")).Single(x => x.GetProperty("RecipientAddresses").GetString() == user).GetProperty("Message").GetString()!;
        // Takes the first href in the message as the reset link.
        var link = Regex.Match(mail, "href=\"([^\"]+)\"").Groups[1].Value;
        // The link starts with the base URL that was set in the General settings above, joined
        // directly to the confirmation path.
        Assert.StartsWith(admin.BaseAddress + "Accounts/ConfirmResetPassword?token=", link);
        // Following the link confirms the reset and redirects to sign-in.
        Assert.Contains("/Accounts/Login", (await visitor.GetAsync(link)).Headers.Location!.OriginalString);

        using (await SignInAsync(user, newPassword)) { }
        var (_, signIn) = await WebConsoleTests.FollowAsync(visitor, await visitor.GetAsync("/Accounts/Login"));
        // The old password is now refused.
        Assert.Contains("Wrong user or password!", await (await WebConsoleTests.SignInAsync(visitor, signIn, user, Password)).Content.ReadAsStringAsync());
        // Using the link a second time answers with this plain message.
        Assert.Equal("The password reset link is not valid or has already been used!", await visitor.GetStringAsync(link));
    }

    /// <summary>
    /// Loads the role create form, posts the name as both name and description, and returns the new
    /// role's id found by name in the grid. Single requires the name to be new in the shared
    /// console, so callers pass distinct names.
    /// </summary>
    internal static async Task<string> CreateRoleAsync(HttpClient admin, string name)
    {
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync("/Roles/Create")).StatusCode);
        Assert.True((await PostJsonAsync(admin, "/Roles/Create", ("Role.Name", name), ("Role.Description", name))).GetProperty("success").GetBoolean());
        return (await RowsAsync(admin, "/Roles/All")).Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
    }

    /// <summary>Gives a new person "FK {userName}" a login (with a new default identity) through the login form.</summary>
    internal static async Task<Guid> CreateLoginAsync(HttpClient admin, string userName, string role)
    {
        // Creates the person through a submit helper of another test class. The person's last name
        // is the user name, so the person shows as "FK " plus the user name.
        var person = (string)(await RulesKnowledgeBaseConsoleTests.SubmitAsync(admin, "/Persons/Create", "/Persons/Create", new() { ["FirstName"] = "FK", ["LastName"] = userName }))["id"]!;
        // Checks that the login create form loads for this person before posting it.
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync($"/UserLogins/Create?personId={person}")).StatusCode);
        // The login uses the shared Password, the Database provider, the given role and a new
        // default identity named #Default for the same person.
        var created = await PostJsonAsync(admin, "/UserLogins/Create", ("PersonId", person), ("Login.Username", userName), ("Login.Password", Password),
            ("Login.ProviderName", "Database"), ("Login.Roles", role), ("DefaultUserIdentity.Name", "#Default"), ("DefaultUserIdentity.PersonId", person));
        // On failure the assertion message shows the raw answer.
        Assert.True(created.GetProperty("Succeed").GetBoolean(), created.GetRawText());
        // The answer's Data holds the new login's id.
        return created.GetProperty("Data").GetGuid();
    }

    /// <summary>A browser in which a new login signs in whose only role holds just the given permission.</summary>
    internal static async Task<HttpClient> SignInWithOnlyAsync(WebConsoleFixture console, HttpClient admin, Pelbefen.Shared.PermissionCode permission)
    {
        // Eight hex characters of a new Guid make the role and login names unique for each call.
        var name = "fk." + Guid.NewGuid().ToString("N")[..8];
        var role = await CreateRoleAsync(admin, name + " role");
        // The role form posts permission ids, not codes, so the id is looked up through a data
        // context built from the API host's services for its default tenant.
        using (var scope = console.Api.Services.CreateScope())
        using (var data = scope.ServiceProvider.GetRequiredService<Pelbefen.DataAccess.Core.Context.DAOContextFactory>().CreateContextForHorizon(await console.Api.GetDefaultTenantIdAsync()))
        {
            // A code with no permission leaves null, and .Value then throws before any grant is
            // posted.
            var grant = (await data.Permissions.GetPermissionIdByCode((int)permission))!.Value.ToString();
            // Granting the single permission must answer 204 No Content.
            Assert.Equal(HttpStatusCode.NoContent, (await admin.PostAsync("/Roles/AssignPermissions", Form(("roleId", role), ("grantedPermissions", grant), ("skipApiPermissions", "true")))).StatusCode);
        }
        // The login gets the role that holds only this permission.
        await CreateLoginAsync(admin, name, role);
        var browser = console.CreateBrowser();
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Accounts/Login"));
        // A redirect here means the sign-in succeeded.
        Assert.Equal(HttpStatusCode.Redirect, (await WebConsoleTests.SignInAsync(browser, page, name, Password)).StatusCode);
        // The caller owns the signed-in browser and disposes it.
        return browser;
    }

    /// <summary>
    /// Signs the given credentials into a new browser and asserts a redirect, the sign-in's
    /// success. The caller disposes the browser.
    /// </summary>
    private async Task<HttpClient> SignInAsync(string userName, string password)
    {
        var browser = console.CreateBrowser();
        // FollowAsync follows the sign-in page's redirects so the form can be read from the final
        // page.
        var (_, page) = await WebConsoleTests.FollowAsync(browser, await browser.GetAsync("/Accounts/Login"));
        var response = await WebConsoleTests.SignInAsync(browser, page, userName, password);
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        return browser;
    }

    /// <summary>Sets the password policy through its settings form (the answer's page is not read).</summary>
    private static Task SetForcePasswordChangeAsync(HttpClient admin, bool force) => admin.PostAsync("/Configurations/UserLoginPasswordPolicy",
        Form(("MinPasswordLength", "8"), ("MaxPasswordLength", "64"), ("ForcePasswordChangeOnFirstLogin", force ? "true" : "false")));

    /// <summary>
    /// Turns name/value pairs into form-encoded content. Repeated names stay as repeated fields,
    /// which the tests use for lists such as PersonIds.
    /// </summary>
    internal static FormUrlEncodedContent Form(params (string Name, string Value)[] fields)
        => new(fields.Select(x => new KeyValuePair<string, string>(x.Name, x.Value)));

    /// <summary>
    /// Posts the fields, requires 200 OK, and returns the root of the parsed JSON answer for the
    /// caller to read.
    /// </summary>
    internal static async Task<JsonElement> PostJsonAsync(HttpClient browser, string url, params (string Name, string Value)[] fields)
    {
        var response = await browser.PostAsync(url, Form(fields));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }

    /// <summary>The rows a grid's data action answers.</summary>
    internal static async Task<List<JsonElement>> RowsAsync(HttpClient browser, string url)
    {
        // Asks for page 1 with a page size of 500, so every row up to that count comes back in one
        // answer.
        var response = await browser.PostAsync(url, Form(("page", "1"), ("pageSize", "500")));
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        // Grid answers wrap their rows in a Data array, which is returned as a list.
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement.GetProperty("Data").EnumerateArray().ToList();
    }

    /// <summary>
    /// Builds a dynamic group with a role condition made through its dialog, shows through an
    /// announcement that after sign-in it holds just the person of a login with that role, and
    /// checks that a bit-attribute condition keeps its attribute and ticked value when reopened.
    /// </summary>
    [Fact]
    public async Task DynamicUserGroup_WithARoleConditionMadeThroughItsDialog_HoldsThePersonOfTheRoleAfterSignIn_AndABitAttributeConditionReopens()
    {
        using var admin = await console.CreateSignedInBrowserAsync();
        var role = await CreateRoleAsync(admin, "FK dynamic group role");
        // The group is created with no conditions; they are added through their dialogs below.
        Assert.True((await PostJsonAsync(admin, "/UserConditionalGroups/Create", ("Name", "FK dynamic group"), ("CheckMode", "0"), ("Module", "0"))).GetProperty("success").GetBoolean());
        var group = (await RowsAsync(admin, "/UserConditionalGroups/All")).Single(x => x.GetProperty("Name").GetString() == "FK dynamic group").GetProperty("Id").GetString()!;

        // The role picked from the list that the role condition's dialog reads.
        var roleDialog = $"/UserConditionDefinitions/Create?conditionTypeId=0&conditionalGroupId={group}";
        // DialogOptions parses the role widget's data-options, whose data source names the URL
        // that the dialog's list reads.
        var roles = DialogOptions(await admin.GetStringAsync(roleDialog), "RoleIds").GetProperty("dataSource").GetProperty("read").GetProperty("url").GetString()!;
        // The role's id is taken from the rows of that same list, as the dialog would offer it.
        var picked = (await RowsAsync(admin, roles)).Single(x => x.GetProperty("Name").GetString() == "FK dynamic group role").GetProperty("Id").GetString()!;
        // SubmitAsync fills the dialog's form with these fields and posts it to the create action.
        var saved = await RulesKnowledgeBaseConsoleTests.SubmitAsync(admin, roleDialog, "/UserConditionDefinitions/Create", new() { ["Name"] = "FK of the role", ["Operator"] = "IN", ["RoleIds"] = picked });
        // Casting the success node to bool? gives null when the node is missing, so only a true
        // value passes; the answer is shown on failure.
        Assert.True((bool?)saved["success"] == true, saved.ToString());

        // The person of a login holding the role signs in; the admin, signed in without it, is no member.
        await CreateLoginAsync(admin, "fkdynamic", role);
        // The login signs in once with the group's role before the membership is read.
        using (await SignInAsync("fkdynamic", Password)) { }
        var page = await admin.GetStringAsync("/Announcements/Create");
        var form = DashboardsReportsConsoleTests.FormFields(page);
        // The title and content are set through the page's translation fields and merged into the
        // announcement form.
        foreach (var (key, value) in DashboardsReportsConsoleTests.TranslationFields(page, "Title", "FK to the dynamic group").Concat(DashboardsReportsConsoleTests.TranslationFields(page, "Content", "For its members.")))
            form[key] = value;
        // The announcement is shown to the dynamic group, so its details page lists that group's
        // members.
        form["SelectedVisibility"] = "DynamicGroups";
        form["UserConditionalGroupIds"] = group;
        Assert.True((await PostJsonAsync(admin, "/Announcements/Create", form.Select(x => (x.Key, x.Value)).ToArray())).GetProperty("Succeed").GetBoolean());
        var announcement = (await RowsAsync(admin, "/Announcements/All")).Single(x => x.GetProperty("TitleTranslated").GetString() == "FK to the dynamic group").GetProperty("Id").GetString();
        // Takes the text of every table cell and drops the Yes and No cells, leaving the member
        // names.
        var members = Regex.Matches(await admin.GetStringAsync($"/Announcements/Details/{announcement}"), "<td>([^<]*)</td>").Select(x => x.Groups[1].Value).Where(x => x is not ("Yes" or "No"));
        // The only member is "FK fkdynamic", the person CreateLoginAsync made for the login. The
        // admin, who does not hold the role, is absent.
        Assert.Equal(new[] { "FK fkdynamic" }, members);

        // A "user with bit attribute value" condition keeps the attribute picked from its dialog's list and its ticked value.
        var name = "FKFlag" + Guid.NewGuid().ToString("N")[..6];
        // Both label entries carry the name, with the data type and control type given as numeric
        // ids.
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(admin, "/PersonAttributes/Create", "/PersonAttributes/Create", new()
            { ["Attribute.Name"] = name, ["Attribute.Label.Entries[0].Text"] = name, ["Attribute.Label.Entries[1].Text"] = name, ["Attribute.DataTypeId"] = "0", ["Attribute.ControlTypeId"] = "5" });
        var bitDialog = $"/UserConditionDefinitions/Create?conditionTypeId=11&conditionalGroupId={group}";
        var attributes = DialogOptions(await admin.GetStringAsync(bitDialog), "AttributeDefinitionId").GetProperty("dataSource").GetProperty("read").GetProperty("url").GetString()!;
        // This read URL answers with a bare JSON array rather than a Data wrapper, so it is parsed
        // directly instead of through RowsAsync.
        var attribute = JsonDocument.Parse(await admin.GetStringAsync(attributes)).RootElement.EnumerateArray().Single(x => x.GetProperty("Name").GetString() == name).GetProperty("Id").GetString()!;
        // This answer is not checked; the Single lookup below fails if the condition was not
        // stored.
        await RulesKnowledgeBaseConsoleTests.SubmitAsync(admin, bitDialog, "/UserConditionDefinitions/Create", new() { ["Name"] = "FK flagged", ["Operator"] = "IS", ["AttributeDefinitionId"] = attribute, ["Value"] = "true" });
        var condition = (await RowsAsync(admin, $"/UserConditionDefinitions/All?conditionalGroupId={group}")).Single(x => x.GetProperty("Name").GetString() == "FK flagged").GetProperty("Id").GetString();
        var edit = await admin.GetStringAsync($"/UserConditionDefinitions/Edit/{condition}");
        // The reopened edit form holds the picked attribute's id as the input's value.
        Assert.Matches($"<input[^>]*name=\"AttributeDefinitionId\"[^>]*value=\"{attribute}\"", edit);
        // The Value checkbox comes back ticked.
        Assert.Matches("<input checked=\"checked\"[^>]*name=\"Value\" type=\"checkbox\"", edit);
    }

    /// <summary>The options a rendered widget carries (its list or the data action it reads).</summary>
    private static JsonElement DialogOptions(string page, string name)
        => JsonDocument.Parse(WebUtility.HtmlDecode(Regex.Match(page, $"<(?:input|select)[^>]*data-options=\"([^\"]*)\"[^>]*name=\"{name}\"").Groups[1].Value)).RootElement;
}
