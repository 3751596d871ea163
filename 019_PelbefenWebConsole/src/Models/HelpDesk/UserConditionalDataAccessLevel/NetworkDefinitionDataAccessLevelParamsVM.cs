/*
 * Declares a network-definition access level with no settings of its own beyond what
 * BasicDataAccessLevelParamsVM supplies.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Models.HelpDesk.UserConditionalDataAccessLevel
{
    public class NetworkDefinitionDataAccessLevelParamsVM : BasicDataAccessLevelParamsVM
    {

        public override DataAccessLevelType AccessLevelType => DataAccessLevelType.NetworkDefinitionDataAccessLevel;
    }
}
