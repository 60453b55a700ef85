// Stand-in for the Oculus Platform SDK (namespace Oculus.Platform): Core, Entitlements, Request and
// Message as the scripts call them. There is no platform service here, so the entitlement check, a
// licence check, always refuses: the callback given to OnComplete gets a Message whose IsError is
// true. Nothing the host sets changes that. The callback runs at once, inside OnComplete.
namespace Oculus.Platform
{
	public static class Core
	{
		// Starts the platform for the application id; there is nothing to start here.
		public static void AsyncInitialize(string appId)
		{
		}
	}

	public static class Entitlements
	{
		public static Request IsUserEntitledToApplication()
		{
			return new Request();
		}
	}

	public class Request
	{
		public Request OnComplete(Message.Callback callback)
		{
			if (callback != null)
				callback(new Message());
			return this;
		}
	}

	public class Message
	{
		public delegate void Callback(Message message);

		// Always true: the user's entitlement cannot be confirmed.
		public bool IsError
		{
			get { return true; }
		}
	}
}
