/*
 * Log categories; their numbers are what SqlCreate writes to fldType.
 */
namespace GardeTro.Log
{
    public enum LogType
    {
        Application = 1,
        Users = 2,
        Errors = 3
    }
}
