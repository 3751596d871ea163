using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Newtonsoft.Json;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    /// <summary>
    /// Stores which custom actions of a module are accessible, either all of them or a listed set
    /// of rule definition ids. The module is recorded inside Params, so it is serialized to JSON
    /// and restored alongside the other settings.
    /// </summary>
    public class MenuCustomActionDataAccessLevelParamsVM : BaseDataAccessLevelParamsVM
    {
        public class AccessParams
        {
            public MHModule Module { get; set; }

            [Display(Name = "All custom actions")]
            public bool AnyRuleDefinitions { get; set; }

            [Display(Name = "Allowed custom actions")]
            public List<Guid> AllowedRuleDefinitions { get; set; } = new List<Guid>();
        }
        public AccessParams Params { get; set; } = new AccessParams();
        /// <summary>
        /// Records the module in the initial Params. A later AssignSubjectFromJson call replaces
        /// Params entirely, so the module then comes from the JSON instead.
        /// </summary>
        public MenuCustomActionDataAccessLevelParamsVM(MHModule module) : base()
        {
            Params.Module = module;
        }
        /// <summary>
        /// Creates the view model without a module, leaving Params.Module at the default that
        /// AccessParams gives it.
        /// </summary>
        public MenuCustomActionDataAccessLevelParamsVM()
        {

        }
        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.DocumentMenuCustomActionDataAccessLevel;

        public override BaseDataAccessLevelParamsVM AssignSubjectFromJson(string value)
        {
            // Module is part of the deserialized object, so JSON without a Module key yields the
            // type's default module, not the one passed to the constructor.
            Params = JsonConvert.DeserializeObject<AccessParams>(value);
            return this;
        }
        public override string SubjectToJson()
        {
            return JsonConvert.SerializeObject(Params);
        }
    }
}
