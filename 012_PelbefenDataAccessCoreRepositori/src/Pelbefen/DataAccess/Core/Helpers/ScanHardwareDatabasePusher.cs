/*
 * Declares an empty internal class with no members.
 */
namespace Pelbefen.DataAccess.Core.Helpers;

class ScanHardwareDatabasePusher
{

}
