/*
 * Connects the native oswp8 application object to the phone's managed services. The application
 * builds one OslibApplication and gives it callback objects for system messages, termination,
 * power, calls and SMS. It adds the drawing callback only once a page passes its Image to
 * setImage. DrawCallback owns a WriteableBitmap; native code pushes frames into it through draw,
 * which queues the copy on the UI thread, and orientation changes can replace it with one whose
 * width and height are swapped. The remaining methods create the PhoneApplicationFrame and clear
 * the back stack after a reset navigation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Diagnostics;

namespace WP8App
{
	class DrawCallback : oswp8.IManagedDrawCallback
	{
		System.Windows.Controls.Image m_image;
		System.Windows.Media.Imaging.WriteableBitmap m_bitmap;
		/// <summary>
		/// Guards the m_bitmap reference, which draw reads on the dispatcher while getWidth,
		/// getHeight and onOrientationChanged read it or replace it.
		/// </summary>
		Object m_bitmapLock = new Object();
		/// <summary>
		/// Starts as PortraitUp, so the first change to any landscape orientation swaps the
		/// bitmap's width and height.
		/// </summary>
		Microsoft.Phone.Controls.PageOrientation m_lastOrientation = Microsoft.Phone.Controls.PageOrientation.PortraitUp;

		public DrawCallback(Image _image)
		{
			m_image = _image;
			// The bitmap takes the Image's layout size, truncated to whole pixels; MainPage sets
			// that size from the host content before calling setImage.
			m_bitmap = new System.Windows.Media.Imaging.WriteableBitmap((int)m_image.Width, (int)m_image.Height);
			m_image.Source = m_bitmap;
		}

		public int getWidth()
		{
			lock (m_bitmapLock)
			{
				return m_bitmap.PixelWidth;
			}
		}

		public int getHeight()
		{
			lock (m_bitmapLock)
			{
				return m_bitmap.PixelHeight;
			}
		}

		public void draw(
			byte[] _pPixels,
			int _nDataSize,
			int _nWidth,
			int _nHeight)
		{
			// The copy and the Image updates touch UI objects, so they are queued on the
			// dispatcher and draw returns before the frame is applied.
			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				lock (m_bitmapLock)
				{
					int[] pixels = m_bitmap.Pixels;
					if (pixels != null)
					{
						// BlockCopy counts bytes, so four bytes of _pPixels fill one int pixel; a
						// 480 by 800 frame, for example, is 1,536,000 bytes.
						System.Buffer.BlockCopy(_pPixels, 0, pixels, 0, _pPixels.Length);
						m_image.Width = _nWidth;
						m_image.Height = _nHeight;
						m_image.Source = m_bitmap;
					}
				}
			});
		}

		public void onOrientationChanged(object _sender, OrientationChangedEventArgs _e)
		{
			lock (m_bitmapLock)
			{
				int oldWidth = m_bitmap.PixelWidth;
				int oldHeight = m_bitmap.PixelHeight;

				switch (_e.Orientation)
				{
					case Microsoft.Phone.Controls.PageOrientation.Landscape:
					case Microsoft.Phone.Controls.PageOrientation.LandscapeLeft:
					case Microsoft.Phone.Controls.PageOrientation.LandscapeRight:

						// Dimensions are swapped only when moving between the portrait and
						// landscape families: a 480 by 800 bitmap becomes 800 by 480, while
						// LandscapeLeft to LandscapeRight keeps it as is.
						if (m_lastOrientation == PageOrientation.Portrait ||
							m_lastOrientation == PageOrientation.PortraitDown ||
							m_lastOrientation == PageOrientation.PortraitUp)
						{
							m_bitmap = new System.Windows.Media.Imaging.WriteableBitmap(oldHeight, oldWidth);
						}
						break;

					// Every value that is not landscape lands here and swaps the dimensions back
					// only if the previous orientation was landscape.
					default:

						if (m_lastOrientation == PageOrientation.Landscape ||
							m_lastOrientation == PageOrientation.LandscapeLeft ||
							m_lastOrientation == PageOrientation.LandscapeRight)
						{
							m_bitmap = new System.Windows.Media.Imaging.WriteableBitmap(oldHeight, oldWidth);
						}
						break;

				}
				m_lastOrientation = _e.Orientation;
			}
		}
	}

	class PowerCallback : oswp8.IManagedPowerCallback
	{
		public PowerCallback()
		{
		}

		/// <summary>
		/// Disabling user idle detection stops the screen from locking while native code wants the
		/// backlight kept on; false turns idle detection back on.
		/// </summary>
		public void setKeepBacklight(bool _bKeepBacklight)
		{
			if (_bKeepBacklight)
			{
				PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
			}
			else
			{
				PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Enabled;
			}
		}

		public bool isBatteryCharging()
		{
			// The device counts as charging whenever it runs on external power.
			return (Microsoft.Phone.Info.DeviceStatus.PowerSource == Microsoft.Phone.Info.PowerSource.External);
		}
	}

	class CellPhoneCallback : oswp8.IManagedCellPhoneCallback
	{
		public void call(string _strNumber)
		{
			Microsoft.Phone.Tasks.PhoneCallTask phoneCallTask = new Microsoft.Phone.Tasks.PhoneCallTask();
			phoneCallTask.PhoneNumber = _strNumber;
			// The number also serves as the display name in the call prompt.
			phoneCallTask.DisplayName = _strNumber;
			phoneCallTask.Show();
		}

		public void sendSMS(string _strNumber, string _strMessage)
		{
			Microsoft.Phone.Tasks.SmsComposeTask smsComposeTask = new Microsoft.Phone.Tasks.SmsComposeTask();
			smsComposeTask.To = _strNumber;
			smsComposeTask.Body = _strMessage;
			smsComposeTask.Show();
		}
	}	

	public class SystemCallback : oswp8.ISystemMessageCall, oswp8.IAppTerminateCall
	{
		public SystemCallback()
		{
		}

		/// <summary>
		/// Blocks the calling thread until the user dismisses the box: the dialog runs on the
		/// dispatcher, and the handle is signalled after MessageBox.Show returns.
		/// </summary>
		public void showSystemMessage(
			/* in */ string _strTitle,
			/* in */ string _strMessage)
		{
			using System.Threading.EventWaitHandle Wait = new System.Threading.AutoResetEvent(false);
			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				MessageBox.Show(_strMessage, _strTitle, MessageBoxButton.OK);
				Wait.Set();
			});

			Wait.WaitOne();
		}

		public void terminate()
		{
			Application.Current.Terminate();
		}
	};

	public partial class WP8Application : Application
	{
		private DrawCallback m_drawCallback;
		
		public PhoneApplicationFrame RootFrame { get; private set; }
		/// <summary>
		/// The single native application object; the constructor and setImage register callbacks on
		/// it, and pages reach it through getOsApp.
		/// </summary>
		private oswp8.OslibApplication m_app = new oswp8.OslibApplication();
		SystemCallback m_systemCallback = new SystemCallback();
		PowerCallback m_powerCallback = new PowerCallback();
		CellPhoneCallback m_cellPhoneCallback = new CellPhoneCallback();

		public WP8Application()
		{
			UnhandledException += Application_UnhandledException;
			InitializeComponent();
			InitializePhoneApplication();
			
			if (System.Diagnostics.Debugger.IsAttached)
			{
				Application.Current.Host.Settings.EnableFrameRateCounter = true;
				PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
			}

			// One SystemCallback serves both the message and the terminate calls. The draw
			// callback is not set here because it needs the page's Image.
			m_app.setSystemMessageCall(m_systemCallback);
			m_app.setAppTerminateCall(m_systemCallback);
			m_app.setManagedPowerCallback(m_powerCallback);
			m_app.setManagedCellPhoneCallback(m_cellPhoneCallback);
		}

		/// <summary>
		/// Each call replaces the draw callback, so later orientation changes resize only the
		/// newest Image's bitmap.
		/// </summary>
		public void setImage(Image _img)
		{
			m_drawCallback = new DrawCallback(_img);
			m_app.setManagedDrawCallback(m_drawCallback);
		}

		public oswp8.OslibApplication getOsApp()
		{
			return m_app;
		}

		private void Application_Launching(object _sender, LaunchingEventArgs _e)
		{
		}

		private void Application_Closing(object _sender, ClosingEventArgs _e)
		{
		}

		private void RootFrame_NavigationFailed(object _sender, NavigationFailedEventArgs _e)
		{
			if (System.Diagnostics.Debugger.IsAttached)
			{
				System.Diagnostics.Debugger.Break();
			}
		}

		private void Application_UnhandledException(object _sender, ApplicationUnhandledExceptionEventArgs _e)
		{
			if (System.Diagnostics.Debugger.IsAttached)
			{
				System.Diagnostics.Debugger.Break();
			}
		}

		/// <summary>
		/// m_drawCallback stays null until setImage runs; MainPage subscribes this handler just
		/// before it calls setImage.
		/// </summary>
		public void onOrientationChanged(object _sender, OrientationChangedEventArgs _e)
		{
			m_drawCallback.onOrientationChanged(_sender, _e);
		}

		private bool phoneApplicationInitialized = false;

		private void InitializePhoneApplication()
		{
			if (phoneApplicationInitialized)
				return;

			RootFrame = new PhoneApplicationFrame();
			RootFrame.Navigated += CompleteInitializePhoneApplication;
			RootFrame.NavigationFailed += RootFrame_NavigationFailed;
			RootFrame.Navigated += CheckForResetNavigation;
			phoneApplicationInitialized = true;
		}

		private void CompleteInitializePhoneApplication(object _sender, NavigationEventArgs _e)
		{
			// Shows the frame only after its first navigation, then unsubscribes so that this runs
			// once.
			if (RootVisual != RootFrame)
				RootVisual = RootFrame;
			RootFrame.Navigated -= CompleteInitializePhoneApplication;
		}

		private void CheckForResetNavigation(object _sender, NavigationEventArgs _e)
		{
			// A reset navigation arms ClearBackStackAfterReset for the next navigation.
			if (_e.NavigationMode == NavigationMode.Reset)
				RootFrame.Navigated += ClearBackStackAfterReset;
		}

		private void ClearBackStackAfterReset(object _sender, NavigationEventArgs _e)
		{
			RootFrame.Navigated -= ClearBackStackAfterReset;

			// The handler has already removed itself, so any mode other than New simply disarms
			// it; for New, RemoveBackEntry is repeated until it returns null and the history is
			// empty.
			if (_e.NavigationMode != NavigationMode.New) 
				return;
			
			while (RootFrame.RemoveBackEntry() != null) ;
		}
	}
}
