using System;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    /// <summary>
    /// Thrown when the view name fails validation; it is not caught by the MiveLinException handler
    /// and goes through the general handler.
    /// </summary>
    public class ObviTecException:Exception
    {
        public ObviTecException()
        {
        }
    }
}
