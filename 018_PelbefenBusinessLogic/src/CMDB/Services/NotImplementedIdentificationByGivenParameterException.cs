/*
 * A parameterless exception that carries no custom message, inner exception or data.
 */
namespace Pelbefen.BusinessLogic.CMDB.Services
{
    public class NotImplementedIdentificationByGivenParameterException : Exception
    {
        public NotImplementedIdentificationByGivenParameterException()
        {
        }
    }
}
