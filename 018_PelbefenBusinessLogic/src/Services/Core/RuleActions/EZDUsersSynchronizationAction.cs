/*
 * Sets manager links and roles, and records absences, from an external PostgreSQL database into
 * the application's data context. DoActionAsync opens one Npgsql connection and loads the
 * login-to-person map, the grej1 unit tree and the absence type into fields. It then runs user
 * synchronization before absence synchronization, and both read those fields. A user becomes the
 * manager of people in the units directly below their own and gets a role derived from their
 * function name. Absences active today are added once per person and date range, and the action
 * can also be queued as a RuleActionQueue row holding its parameters as JSON.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Npgsql;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Shared;
using System.Data;
using System.Text;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    public class EZDUsersSynchronizationAction : IRuleAction<string>
    {
        public bool IsQueuable { get; set; } = true;

        protected EZDUsersSynchronizationActionParams _params { get; private set; }

        /// <summary>
        /// Role name to id map, filled by SynchronizeUsers only after the three roles are ensured
        /// to exist; it is null before that step.
        /// </summary>
        private Dictionary<string, Guid> roles;
        /// <summary>
        /// Login to person id map loaded first in DoActionAsync; every lookup uses trimmed,
        /// lowercased logins from the external database, so only keys in that form match.
        /// </summary>
        private Dictionary<string, Guid> personLogins;
        /// <summary>
        /// Whole unit tree from grej1, read once per run; ProcessUser scans it for each user's
        /// direct child units.
        /// </summary>
        private List<OrgStructure> structures;
        /// <summary>
        /// Id of the absence type with system code innyPowod, stamped on every imported absence.
        /// </summary>
        private Guid? absenceTypeId;
        private readonly DAOContext context;
        private readonly ILogger<EZDUsersSynchronizationAction> logger;
        private readonly IServiceProvider serviceProvider;
        private Guid? ruleId;
        private Guid ruleActionId;

        /// <summary>
        /// ruleActionId selects the definition copied into a queued entry, and ruleId is stored on
        /// that entry as RuleDefinitionId; neither is used by the synchronization itself.
        /// </summary>
        public EZDUsersSynchronizationAction(EZDUsersSynchronizationActionParams _params, DAOContext context, IServiceProvider serviceProvider, Guid ruleActionId, Guid? ruleId)
        {
            this._params = _params;
            this.context = context;
            this.logger = serviceProvider.GetService<ILogger<EZDUsersSynchronizationAction>>();
            this.serviceProvider = serviceProvider;
            this.ruleId = ruleId;
            this.ruleActionId = ruleActionId;
        }

        public async Task DoActionAsync()
        {
            string conStr = $"Host={_params.Host};Username={_params.UserName};Password={_params.Password};Database={_params.DatabaseName}";
            NpgsqlConnection con = new(conStr);
            try
            {
                con.Open();

                // Shared state is loaded here, before either synchronization step, because
                // SynchronizeUsers and SynchronizeAbsences read personLogins, structures and
                // absenceTypeId but never load them.
                this.personLogins = await context.UserLoginRepository.GetUsernamePersonIdDictionary();
                this.structures = GetStructures(con);
                this.absenceTypeId = await context.PersonAbsenceTypeRepository.GetAbsenceTypeIdBySystemCode(PersonAbsenceTypeCode.innyPowod);

                // Users run before absences on the same open connection; an exception in either
                // ends the run and skips whatever follows.
                await SynchronizeUsers(con); 
                await SynchronizeAbsences(con);
            }

            finally
            {
                // The connection is disposed whether or not synchronization throws, and the
                // exception still reaches the caller.
                con?.Dispose();
            }
        }

        /// <summary>
        /// Any exception from DoActionAsync is logged and reported as the string NOT SUCCEED
        /// instead of being rethrown.
        /// </summary>
        public async Task<string> DoActionWithResultAsync()
        {
            try
            {
                await DoActionAsync();
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "[SynchronizeUsers] synchronization problem!");
                return "NOT SUCCEED";
            }
            return "SUCCEED";
        }

        public Task AddToQueueAsync()
        {
            // Queues this action with its current parameters serialized as JSON and forces
            // WithResult to true, overriding the definition's own setting.
            return AddToQueueAsync(JsonConvert.SerializeObject(_params), true);
        }

        private async Task SynchronizeUsers(NpgsqlConnection con)
        {
            logger.LogDebug("[SynchronizeUsers] Users synchronization started.");

            logger.LogDebug("[SynchronizeUsers] Users retrieving started.");
            var users = this.GetUsers(con);
            logger.LogDebug("[SynchronizeUsers] Users retrieving completed.");

            // Ensures the three names RoleName can return exist as roles before the role map is
            // read, so the later lookup can find them.
            await context.Roles.AddRoleIfNotExists("Kierownik");
            await context.Roles.AddRoleIfNotExists("Naczelnik");
            await context.Roles.AddRoleIfNotExists("Dyrektor");

            logger.LogDebug("[SynchronizeUsers] Roles retrieving started.");
            roles = await context.Roles.GetRoleNameIdDictionary();
            logger.LogDebug("[SynchronizeUsers] Roles retrieving completed.");

            logger.LogDebug("[SynchronizeUsers] Users processing started.");
            foreach (var u in users)
            {
                await ProcessUser(u, con);
                logger.LogDebug("[SynchronizeUsers] Processed user " + u.UserName + ".");
            }
            logger.LogDebug("[SynchronizeUsers] Users processing completed.");

            logger.LogDebug("[SynchronizeUsers] User synchronization completed.");
        }

        private async Task SynchronizeAbsences(NpgsqlConnection con)
        {
            logger.LogDebug("[SynchronizeAbsences] Absences synchronization started.");

            logger.LogDebug("[SynchronizeAbsences] Absences retrieving started.");
            var absences = this.GetAbsences(con);
            logger.LogDebug($"[SynchronizeAbsences] Absences retrieving completed. {absences.Count}.");

            logger.LogDebug("[SynchronizeAbsences] Absences processing started.");
            foreach (var absence in absences)
            {
                await ProcessAbsence(absence);
                logger.LogDebug("[SynchronizeAbsences] Processed absence " + absence.ToString() + ".");
            }
            logger.LogDebug("[SynchronizeAbsences] Absences processing completed.");

            logger.LogDebug("[SynchronizeAbsences] Absences synchronization completed.");
        }

        /// <summary>
        /// Makes the user the manager of everyone found in the units directly below the user's own,
        /// then assigns a role if the function maps to one. Example: a user in unit 3, where grej1
        /// holds units 5 and 7 with parent 3, becomes manager of the mapped logins read for units 5
        /// and 7; units below 5 are not included.
        /// </summary>
        private async Task ProcessUser(UserFunctionStructure u, NpgsqlConnection con)
        {
            if (u.OrganizationalStructureId == null)
            {
                return;
            }

            var childIds = structures.Where(x => x.ParentId == u.OrganizationalStructureId.Value).Select(x => x.Id).ToList();
            // Stopping here also keeps GetSubordinates from building an empty IN () list.
            if (!childIds.Any())
            {
                return;
            }

            var subordinates = GetSubordinates(childIds, con);

            if (!subordinates.Any())
            {
                return;
            }

            // A user without a login mapping can be neither set as manager nor given a role.
            Guid? personId = personLogins.ContainsKey(u.UserName) ? personLogins[u.UserName] : null;
            if (personId == null)
            {
                return;
            }

            foreach (var login in subordinates)
            {
                // Subordinate logins without a person mapping are skipped; manager edits made here
                // stay even if no role is assigned below.
                Guid? subordinateId = personLogins.ContainsKey(login) ? personLogins[login] : null;
                if (subordinateId != null)
                {
                    await context.PersonDAORepository.EditPersonManager(subordinateId.Value, personId.Value);
                }
            }

            // GetUsers already filters out blank functions, so an empty value here only ends
            // processing without a role.
            if (string.IsNullOrEmpty(u.FunctionName))
            {
                return;
            }

            if (string.IsNullOrEmpty(u.RoleName))
            {
                return;
            }

            // The role map is queried with a lowercased name such as kierownik, so it only matches
            // if the dictionary's keys are lowercase or compared without regard to case.
            Guid? roleId = roles.ContainsKey(u.RoleName.ToLower()) ? roles[u.RoleName.ToLower()] : null;
            if (roleId == null)
            {
                return;
            }

            await context.PersonDAORepository.AssignRole(personId.Value, roleId.Value);
        }

        /// <summary>
        /// Adds one absence of type innyPowod for a mapped person unless one with the same person,
        /// start and end already exists, so repeated runs do not add the same range twice.
        /// </summary>
        private async Task ProcessAbsence(AbsenceStrucure a)
        {
            if (string.IsNullOrEmpty(a.UserName))
            {
                return;
            }

            Guid? personId = personLogins.ContainsKey(a.UserName) ? personLogins[a.UserName] : null;
            if (personId == null)
            {
                return;
            }

            // An empty or unmapped deputy login leaves SubstituteId null rather than skipping the
            // absence.
            Guid? personDeputyId = null;
            if (!string.IsNullOrEmpty(a.UserNameDeputy))
            {
                personDeputyId = personLogins.ContainsKey(a.UserNameDeputy) ? personLogins[a.UserNameDeputy] : null;
            }

            if (a.From == null)
            {
                return;
            }

            if (a.To == null)
            {
                return;
            }

            if (!await this.context.PersonAbsenceRepository.Exists(personId.Value, a.From.Value, a.To.Value))
            {
                await context.PersonAbsenceRepository.AddAsync(new PersonAbsence()
                {
                    PersonId = personId.Value,
                    SubstituteId = personDeputyId,
                    AbsenceStart = a.From.Value,
                    AbsenceEnd = a.To.Value,
                    AbsenceTypeId = absenceTypeId.Value,
                    CreatedBy = $"EZDUsersSynchronizationAction",
                });
                // Commits after each absence, so absences added before a later failure stay saved.
                await context.CommitAsync();
            }
        }

        private List<OrgStructure> GetStructures(NpgsqlConnection con)
        {
            var list = new List<OrgStructure>();

            StringBuilder sql = new StringBuilder();
            sql.AppendLine("SELECT grej1_id AS id, rodzic AS parentId FROM grej1");
            using (var command = new NpgsqlCommand(sql.ToString(), con))
            {
                using var reader = command.ExecuteReader(CommandBehavior.Default);
                while (reader.Read())
                {
                    // A NULL rodzic is read as DBNull, whose string form is empty, so ParentId
                    // becomes null and GetInt32 is never called on it.
                    var row = new OrgStructure()
                    {
                        Id = reader.GetInt32(0),
                        ParentId = string.IsNullOrEmpty(reader.GetFieldValue<object>(1)?.ToString() ?? "") ? null : reader.GetInt32(1),
                    };
                    list.Add(row);
                }

                return list;
            }
        }

        private List<UserFunctionStructure> GetUsers(NpgsqlConnection con)
        {
            var list = new List<UserFunctionStructure>();

            StringBuilder sql = new StringBuilder();
            sql.AppendLine($"SELECT p.uzytk_cn AS user, s.funkcja AS function, s.grej1_id AS organizationalStructureId");
            // Only users whose unit in grej1 has typ 'oK' are read, and only rows whose function
            // is not blank after trimming.
            sql.AppendLine("FROM mprac1 p JOIN grej3 s ON p.pesel = s.mprac1_pesel JOIN grej1 g1 ON s.grej1_id = g1.grej1_id AND g1.typ = 'oK'");
            sql.AppendLine("WHERE s.funkcja IS NOT NULL AND Trim(s.funkcja) <> ''");
            using (var command = new NpgsqlCommand(sql.ToString(), con))
            {
                using var reader = command.ExecuteReader(CommandBehavior.Default);
                while (reader.Read())
                {
                    // Login and function are trimmed and lowercased; a NULL text column becomes an
                    // empty string and a NULL unit id becomes null, which makes ProcessUser skip
                    // the user.
                    var row = new UserFunctionStructure()
                    {
                        UserName = (reader.GetFieldValue<object>(0)?.ToString() ?? "").Trim().ToLower(),
                        FunctionName = (reader.GetFieldValue<object>(1)?.ToString() ?? "").Trim().ToLower(),
                        OrganizationalStructureId = string.IsNullOrEmpty(reader.GetFieldValue<object>(2)?.ToString() ?? "") ? null : reader.GetInt32(2),
                    };
                    list.Add(row);
                }

                return list;
            }
        }

        private List<AbsenceStrucure> GetAbsences(NpgsqlConnection con)
        {
            var list = new List<AbsenceStrucure>();

            StringBuilder sql = new StringBuilder();
            sql.AppendLine($"SELECT p.uzytk_cn as user, zp.uzytk_cn as user_z, z.data1 as from, z.data2 as to FROM gzast1 z");
            sql.AppendLine("JOIN mprac1 p ON z.kogo_mprac1_pesel = p.pesel");
            sql.AppendLine("JOIN mprac1 zp ON z.kim_mprac1_pesel = zp.pesel");
            // Only absences covering today, inclusive at both ends, for persons with czy_urlop = 1
            // are read; the inner joins drop rows whose absent person or deputy has no mprac1
            // match.
            sql.AppendLine("WHERE p.czy_urlop = 1 AND z.data1 <= CURRENT_DATE AND CURRENT_DATE <= z.data2");
            using (var command = new NpgsqlCommand(sql.ToString(), con))
            {
                using var reader = command.ExecuteReader(CommandBehavior.Default);
                while (reader.Read())
                {
                    // NULL dates become null and make ProcessAbsence skip the row; a NULL deputy
                    // login becomes an empty string.
                    var row = new AbsenceStrucure()
                    {
                        UserName = (reader.GetFieldValue<object>(0)?.ToString() ?? "").Trim().ToLower(),
                        UserNameDeputy = (reader.GetFieldValue<object>(1)?.ToString() ?? "").Trim().ToLower(),
                        From = string.IsNullOrEmpty(reader.GetFieldValue<object>(2)?.ToString() ?? "") ? null : reader.GetDateTime(2),
                        To = string.IsNullOrEmpty(reader.GetFieldValue<object>(3)?.ToString() ?? "") ? null : reader.GetDateTime(3),
                    };
                    list.Add(row);
                }

                return list;
            }
        }

        private List<string> GetSubordinates(List<int> orgStructureIds, NpgsqlConnection con)
        {
            var result = new List<string>();

            StringBuilder sql = new StringBuilder();
            sql.AppendLine($"SELECT p.uzytk_cn AS user FROM mprac1 p WHERE p.pesel IN (");
            sql.AppendLine($"SELECT DISTINCT mprac1_pesel FROM grej3 WHERE grej1_id IN (");
            // Ids are integers joined with commas, so [5, 7] gives grej1_id IN (5,7)); callers
            // must pass a non-empty list.
            sql.AppendLine($"{string.Join(",", orgStructureIds)}))");
            using (var command = new NpgsqlCommand(sql.ToString(), con))
            {
                using var reader = command.ExecuteReader(CommandBehavior.Default);
                while (reader.Read())
                {
                    // NULL logins are skipped, since GetString would throw on them.
                    if (!reader.IsDBNull(0))
                    {
                        result.Add(reader.GetString(0).Trim().ToLower());
                    }
                }

                return result;

            }
        }

        /// <summary>
        /// Builds a Scheduled queue entry from the stored definition of ruleActionId, copying its
        /// code, name, module and retry flag; First throws if no definition comes back, and a given
        /// withResult overrides the definition's value.
        /// </summary>
        protected async Task AddToQueueAsync(string parameters, bool? withResult = null)
        {
            var def = (await context.RuleActionDefinitionRepository.GetAsNoTrackingAsync(ruleActionId)).Data.First();

            var entity = new RuleActionQueue
            {
                Id = Guid.NewGuid(),
                RuleDefinitionId = ruleId,
                RuleActionDefinitionId = ruleActionId,
                ActionCode = def.ActionCode,
                Name = def.Name,
                Module = def.Module,
                Status = (int)ActionExecutionStatusEnum.Scheduled,
                WithResult = withResult ?? def.WithResult,
                RepeatInErrorCase = def.RepeatInErrorCase,
                CreatedDate = DateTime.UtcNow,
                
            };
            entity.Parameters = parameters;

            await context.RuleActionQueueRepository.AddAsync(entity);
            await context.CommitAsync();
        }

        /// <summary>
        /// One grej1 row: the unit id and its parent, null at a root.
        /// </summary>
        public class OrgStructure
        {
            public int Id { get; set; }
            public int? ParentId { get; set; }
        }

        public class UserFunctionStructure
        {
            public string UserName { get; set; }
            public string FunctionName { get; set; }
            public int? OrganizationalStructureId { get; set; }

            /// <summary>
            /// Maps the function to a role name by exact match ignoring case, checking the
            /// Kierownik list, then Naczelnik, then Dyrektor. Example: function kierownik oddziału
            /// upper-cases to KIEROWNIK ODDZIAŁU, matches Kierownik Oddziału and gives Kierownik;
            /// no match gives an empty string, so ProcessUser assigns no role.
            /// </summary>
            public string RoleName
            {
                get
                {
                    if (KierownikRoles.Any(x => x.ToUpper() == FunctionName.ToUpper())) return "Kierownik";
                    if (NaczelnikRoles.Any(x => x.ToUpper() == FunctionName.ToUpper())) return "Naczelnik";
                    if (DyrektorRoles.Any(x => x.ToUpper() == FunctionName.ToUpper())) return "Dyrektor";

                    return string.Empty;
                }
            }

            private List<string> KierownikRoles = new List<string>()
            {
                "Kierownik Referatu",
                "Zastępca Kierownika Oddziału",
                "Kie.",
                "Kierownik oddziału",
                "p.o. Kierownik",
                "Zastępca kierownika",
                "p.o. Kierownik Oddziału",
                "Kierownik Oddziału",
                "p.o. Kierownika Oddziału",
                "Kie. O.",
                "Kierownik"
            };

            private List<string> NaczelnikRoles = new List<string>()
            {
                "Nacz. W.",
                "p. o . Naczelnik Wydziału",
                "Naczelnika Wydziału",
                "Naczelnik Wydziału"
            };

            private List<string> DyrektorRoles = new List<string>()
            {
                "Dyrektor Departamentu",
                "zastępca dyrektora",
                "Zastępca Dyrektora",
                "Dyrektor Departamentu, Rzecznik Funduszy Europejskich",
                "p.o. Dyrektor BIWW",
                "Dyrektor BIWW",
                "Zastępca Dyrektora, Rzecznik Prasowy",
                "Zastępca Dyrektora Departamentu",
                "Dyrektor Biura"
            };
        }

        public class AbsenceStrucure
        {
            public string UserName { get; set; }
            public string UserNameDeputy { get; set; }
            public DateTime? From { get; set; }
            public DateTime? To { get; set; }

            /// <summary>
            /// Used for the debug log line written after each processed absence.
            /// </summary>
            public override string ToString()
            {
                return $"{UserName} -> {UserNameDeputy} -> {From} {To}";
            }
        }
    }
}
