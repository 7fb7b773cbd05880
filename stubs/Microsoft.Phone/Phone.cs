// Stand-in for the phone's application service, device status, tasks and display orientations.
namespace Microsoft.Phone.Shell
{
	public enum IdleDetectionMode
	{
		Enabled,
		Disabled
	}

	public class LaunchingEventArgs : System.EventArgs
	{
	}

	public class ClosingEventArgs : System.EventArgs
	{
	}

	public class PhoneApplicationService
	{
		public static PhoneApplicationService Current { get; private set; }
		public IdleDetectionMode UserIdleDetectionMode { get; set; }
		public event System.EventHandler<LaunchingEventArgs> Launching;
		public event System.EventHandler<ClosingEventArgs> Closing;

		public PhoneApplicationService()
		{
			Current = this;
		}
	}
}

namespace Microsoft.Phone.Info
{
	public enum PowerSource
	{
		Battery,
		External
	}

	public static class DeviceStatus
	{
		public static PowerSource PowerSource { get; set; }
	}
}

namespace Microsoft.Phone.Tasks
{
	public class PhoneCallTask
	{
		public string PhoneNumber { get; set; }
		public string DisplayName { get; set; }

		/// <summary>
		/// Show only prints the number and name to the console here, unlike the phone, which shows
		/// a call prompt.
		/// </summary>
		public void Show()
		{
			System.Console.WriteLine("phone call: " + PhoneNumber + " (" + DisplayName + ")");
		}
	}

	public class SmsComposeTask
	{
		public string To { get; set; }
		public string Body { get; set; }

		public void Show()
		{
			System.Console.WriteLine("SMS to " + To + ": " + Body);
		}
	}
}

namespace Windows.Graphics.Display
{
	public enum DisplayOrientations
	{
		Landscape,
		Portrait,
		LandscapeFlipped,
		PortraitFlipped
	}
}
