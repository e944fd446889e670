/*
 * Shared enums. Response.Failure is 0, so an unassigned Response reads as Failure, and Application
 * is Actioneer's default value.
 */
namespace GardeTro.Common
{
	public enum ActionType
	{
		Created = 1,
		Updated = 2,
		Deleted = 3
    }

	public enum Actioneer
	{
		Application,
		Service
	}

	public enum Response
	{
		Success = 1,
		Failure = 0,
		InsufficientData = 2
	}

	public enum PageTypes
	{
		New = 1,
		Edit = 2
	}

	public enum Validations
	{
		Create = 1,
		Update = 2
	}
}
