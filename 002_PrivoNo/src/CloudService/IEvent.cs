/*
 * Contract for handling an event that carries an untyped data object.
 */
namespace PrivoNo.CloudService
{
	interface IEvent
	{
		void Handle(object data);
	}
}
