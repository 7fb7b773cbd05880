// One test a job of WP8App, through the app as the phone starts it; the app starts once, so tests run by name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Shell;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: TestCaseOrderer("WP8App.Tests.ByName", "WP8App.Tests")]

namespace WP8App.Tests
{
	/// <summary>
	/// Two-digit job numbers keep name order equal to job order, so Job09_10 sorts before Job11 and
	/// Job12 before Job13.
	/// </summary>
	public class ByName : ITestCaseOrderer
	{
		public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> _cases) where T : ITestCase
		{
			return _cases.OrderBy(c => c.TestMethod.Method.Name);
		}
	}

	/// <summary>
	/// Replaces the app's terminate call during Job05 and only records that it was called, so the
	/// following tests still run on a live app.
	/// </summary>
	class Ending : oswp8.IAppTerminateCall
	{
		public bool Ended;

		public void terminate()
		{
			Ended = true;
		}
	}

	public class JobTests
	{
		/// <summary>
		/// Built once, when the class is first used. The properties below read live state from it,
		/// so page and image follow whatever the frame shows now.
		/// </summary>
		static WP8Application s_app = start();
		static oswp8.OslibApplication os { get { return s_app.getOsApp(); } }
		static PhoneApplicationPage page { get { return s_app.RootFrame.Content; } }
		static Image image { get { return (Image)page.FindName("screenImage"); } }
		static List<string> told { get { return os.getView().Told; } }

		static WP8Application start()
		{
			WP8Application app = new WP8Application();
			app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
			// Runs the work queued during start-up, so it is done before any test looks at the
			// page, bitmap or view.
			Deployment.Current.Dispatcher.DoEvents();
			return app;
		}

		/// <summary>
		/// Gives the size the app reports to the native side, which Job03 expects to swap between
		/// 480 by 800 and 800 by 480 as the page turns.
		/// </summary>
		static int[] bitmapSize()
		{
			return new[] { os.DrawCallback.getWidth(), os.DrawCallback.getHeight() };
		}

		/// <summary>
		/// Captures what the action prints, since the stubbed tasks and message box report
		/// themselves on the console.
		/// </summary>
		static string printed(Action _action)
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			_action();
			Console.SetOut(console);
			return output.ToString();
		}

		[Fact]
		public void Job01_Start()
		{
			WriteableBitmap bitmap = (WriteableBitmap)image.Source;
			Assert.Same(s_app.RootFrame, s_app.RootVisual);
			// Before any frame is drawn, the image has the host content's 480 by 800 size, the
			// same as its bitmap.
			Assert.Equal(new[] { 480.0, 800 }, new[] { image.Width, image.Height });
			Assert.Equal(new[] { 480, 800 }, new[] { bitmap.PixelWidth, bitmap.PixelHeight });
			Assert.Equal("activate", told.Last());
			Assert.All(new object[] { os.DrawCallback, os.PowerCallback, os.CellPhoneCallback, os.SystemMessageCall, os.AppTerminateCall }, Assert.NotNull);
		}

		[Fact]
		public void Job02_Frames()
		{
			// Two pixels of four bytes each, 2 wide and 1 high; the test expects them to land as
			// the ints 1 and 2.
			os.DrawCallback.draw(new byte[] { 1, 0, 0, 0, 2, 0, 0, 0 }, 8, 2, 1);
			int[] pixels = ((WriteableBitmap)image.Source).Pixels;
			// Nothing is copied until the dispatcher runs, so the draw call only queues the
			// update.
			Assert.Equal(0, pixels[0]);
			Deployment.Current.Dispatcher.DoEvents();
			// pixels was read before DoEvents, so seeing 1 and 2 in it shows the same bitmap was
			// written in place.
			Assert.Equal(new[] { 1, 2, 0 }, pixels.Take(3));
			Assert.Equal(new[] { 2.0, 1 }, new[] { image.Width, image.Height });
			// The image shrinks to the frame's 2 by 1, but the size reported to the native side
			// stays the screen's 480 by 800.
			Assert.Equal(new[] { 480, 800 }, bitmapSize());
		}

		[Fact]
		public void Job03_Turning()
		{
			// LandscapeLeft maps to Landscape, LandscapeRight to LandscapeFlipped and PortraitDown
			// to PortraitFlipped, as the view messages below show.
			page.Turn(PageOrientation.LandscapeLeft);
			Assert.Equal(new[] { 800, 480 }, bitmapSize());
			page.Turn(PageOrientation.LandscapeRight);
			Assert.Equal(new[] { 800, 480 }, bitmapSize());
			page.Turn(PageOrientation.PortraitDown);
			Assert.Equal(new[] { 480, 800 }, bitmapSize());
			Assert.Equal(new[] { "orientation Landscape", "orientation LandscapeFlipped", "orientation PortraitFlipped" }, told.TakeLast(3));
		}

		[Fact]
		public void Job04_Touch()
		{
			// Points reach the view in their order within a frame and frames in the order
			// reported, so three frames give these five messages.
			Touch.ReportFrame(new TouchPoint(1, TouchAction.Down, 10, 20), new TouchPoint(2, TouchAction.Down, 30, 40));
			Touch.ReportFrame(new TouchPoint(1, TouchAction.Move, 11, 21), new TouchPoint(2, TouchAction.Up, 30, 40));
			Touch.ReportFrame(new TouchPoint(1, TouchAction.Up, 11, 21));
			Assert.Equal(new[] { "down 1 10 20", "down 2 30 40", "move 1 11 21", "up 2 30 40", "up 1 11 21" }, told.TakeLast(5));
		}

		[Fact]
		public void Job05_BackKey()
		{
			oswp8.IAppTerminateCall own = os.AppTerminateCall;
			Ending ending = new Ending();
			os.setAppTerminateCall(ending);
			// True means the page cancelled the key, and Ended shows the press reached the native
			// side. The app's own call is restored before the asserts, so a failed assert cannot
			// leave it swapped.
			Assert.True(page.PressBack());
			os.setAppTerminateCall(own);
			Assert.True(ending.Ended);
		}

		[Fact]
		public void Job06_LeaveAndReturn()
		{
			s_app.RootFrame.Leave();
			s_app.RootFrame.Return();
			Assert.Equal(new[] { "deactivate", "activate" }, told.TakeLast(2));
		}

		[Fact]
		public void Job07_08_BacklightAndCharging()
		{
			os.PowerCallback.setKeepBacklight(true);
			// Keeping the backlight on disables user idle detection, and turning it off enables it
			// again.
			Assert.Equal(IdleDetectionMode.Disabled, PhoneApplicationService.Current.UserIdleDetectionMode);
			os.PowerCallback.setKeepBacklight(false);
			Assert.Equal(IdleDetectionMode.Enabled, PhoneApplicationService.Current.UserIdleDetectionMode);
			DeviceStatus.PowerSource = PowerSource.External;
			Assert.True(os.PowerCallback.isBatteryCharging());
			DeviceStatus.PowerSource = PowerSource.Battery;
			Assert.False(os.PowerCallback.isBatteryCharging());
		}

		[Fact]
		public void Job09_10_CallAndSms()
		{
			string output = printed(() =>
			{
				os.CellPhoneCallback.call("5550100");
				os.CellPhoneCallback.sendSMS("5550101", "hello");
			});
			// The dialed number is used as both the number and the display name.
			Assert.Equal("phone call: 5550100 (5550100)\nSMS to 5550101: hello\n", output);
		}

		[Fact]
		public void Job11_SystemMessage()
		{
			string output = printed(() =>
			{
				// A system message from another thread must wait for the UI thread. The call is
				// expected to still be pending after 100 ms and to finish only once DoEvents runs
				// the queued message box.
				Task call = Task.Run(() => os.SystemMessageCall.showSystemMessage("Title", "Text"));
				Assert.False(call.Wait(100));
				while (!call.Wait(10))
					Deployment.Current.Dispatcher.DoEvents();
			});
			Assert.Equal("message box: Title: Text\n", output);
		}

		[Fact]
		public void Job12_Terminate()
		{
			os.AppTerminateCall.terminate();
			Assert.True(s_app.IsTerminated);
		}

		[Fact]
		public void Job13_ResumeFromTile()
		{
			Uri mainPage = new Uri("/MainPage.xaml", UriKind.Relative);
			// The start-up navigation left a page showing, so navigating again pushes it as the
			// one back entry.
			s_app.RootFrame.Navigate(mainPage);
			Assert.Single(s_app.RootFrame.BackStack);
			// Two Resets in a row must remove nothing. The Navigate after them still pushes the
			// current page, yet is expected to end with an empty back stack, so both entries must
			// be cleared then.
			s_app.RootFrame.Reset();
			s_app.RootFrame.Reset();
			Assert.Single(s_app.RootFrame.BackStack);
			s_app.RootFrame.Navigate(mainPage);
			Assert.Empty(s_app.RootFrame.BackStack);
		}
	}
}
