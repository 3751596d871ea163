/*
 * Declares an exception type with no members beyond those inherited from Exception.
 */
using System;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions;
public class ALNEBEXException : Exception
{
}
