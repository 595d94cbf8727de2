// Stand-in of Oculus.Platform: the platform initialises, as on a Quest, and the entitlement (the licence) always answers with an
// error.
namespace Oculus.Platform
{
	public class Message
	{
		public delegate void Callback(Message message);

		private readonly Models.Error error;

		public Message(Models.Error error)
		{
			this.error = error;
		}

		public bool IsError
		{
			get { return error != null; }
		}

		public Models.Error GetError()
		{
			return error;
		}
	}

	public class Message<T> : Message
	{
		public new delegate void Callback(Message<T> message);

		public Message(Models.Error error) : base(error) { }
	}

	public class Request
	{
		protected readonly Models.Error error;

		public Request(Models.Error error)
		{
			this.error = error;
		}

		/// <summary>
		/// The callback runs at once, inside OnComplete; the Oculus Platform SDK keeps it and runs
		/// it later, when its callbacks are polled.
		/// </summary>
		public Request OnComplete(Message.Callback callback)
		{
			if (callback != null)
			{
				callback(new Message(error));
			}
			return this;
		}
	}

	public class Request<T>
	{
		private readonly Models.Error error;

		public Request(Models.Error error)
		{
			this.error = error;
		}

		public Request<T> OnComplete(Message<T>.Callback callback)
		{
			if (callback != null)
			{
				callback(new Message<T>(error));
			}
			return this;
		}
	}

	public static class Core
	{
		/// <summary>
		/// The appId is ignored here, unlike in the SDK.
		/// </summary>
		public static Request<Models.PlatformInitialize> AsyncInitialize(string appId = null)
		{
			return new Request<Models.PlatformInitialize>(null);
		}
	}

	public static class Entitlements
	{
		public static Request IsUserEntitledToApplication()
		{
			return new Request(new Models.Error(1, "User is not entitled"));
		}
	}
}

namespace Oculus.Platform.Models
{
	public class Error
	{
		public readonly int Code;

		public readonly string Message;

		public Error(int code, string message)
		{
			Code = code;
			Message = message;
		}

		public override string ToString()
		{
			return Message;
		}
	}

	public class PlatformInitialize
	{
	}
}
