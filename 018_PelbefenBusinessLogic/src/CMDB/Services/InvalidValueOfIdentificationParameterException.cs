/*
 * An exception with no message or data, told apart only by its type.
 */
namespace Pelbefen.BusinessLogic.CMDB.Services
{
    public class InvalidValueOfIdentificationParameterException : Exception
    {
        public InvalidValueOfIdentificationParameterException()
        {
        }
    }
}
