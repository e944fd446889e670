/*
 * Contracts for business objects. IAction carries the acting user id and the response text.
 * ICreatable, IReadable and IReadableList build on it with create, validate and read operations.
 */
namespace GardeTro.Common
{
	public interface IAction
	{
		int? ActionUserId { get; set; }
		string ResponseMessage { get; }
    }

	public interface IIdentity
	{
		int? Id { get; set; }
    }

	public interface ICreatable : IAction
	{
		Response Create();
        Response Validate(Validations Validation);
    }

	public interface IDescriptive
	{
		string Description { get; set; }
    }

	public interface IReadable : IAction
	{
		Response Read(int id, int intReaderId);
    }

	public interface IReadableList : IAction
	{
		Response ReadList(int intReaderId);
    }
}
