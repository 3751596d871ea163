/*
 * Gives the flat JSON shape of the password policy settings, which PasswordPolicyParamsVM copies
 * to and from. passwordQuality holds the selected quality as an int, the nullable settings stay
 * null when not given, and numericPasswordComplex defaults to false.
 */
using System;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentPolicies
{
    public class PasswordPolicyToSerialized
    {
        public int minLength { get; set; }
        public int minUpperCase { get; set; }
        public int minLowerCase { get; set; }
        public int minNumeric { get; set; }
        public int minSymbols { get; set; }
        public int minLetters { get; set; }
        public int passwordQuality { get; set; }

        public int? passwordChangeInterval { get; set; }
        public int? numberOfPasswordsInHistory { get; set; }
        public bool numericPasswordComplex { get; set; } = false;
        public int? maxFailedAttemptsForWipe { get; set; }
    }
}
