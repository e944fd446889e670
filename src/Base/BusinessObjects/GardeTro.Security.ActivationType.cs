/*
 * Security enums for activation state, login outcomes and privilege scope. Every member has an
 * explicit number starting at 1, so none of them equals the default 0.
 */
namespace GardeTro.Security
{
    public enum ActivationType
    {
        Activate = 1,
        Deactivate = 2
    }

    public enum LogInResponse
    {
        Success = 1,
        Expired = 2,
        IncorrectPassword = 3,
        ChangePassword = 4,
        Locked = 5,
        NonExistent = 6,
        InsufficientData = 7,
        Failure = 8,
        DirectoryAccesGranted = 9,
        DirectoryAccesFailure = 10
    }

    public enum PrivilegeType
    {
        Application = 1,
        User = 2
    }
}
