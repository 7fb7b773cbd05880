/*
 * Shows the native view on a full-screen Image and passes page events to it. The constructor wires
 * the touch and orientation handlers, sizes the Image to the host content, registers it through
 * setImage and only then starts the native application. Touch points, the back key, orientation
 * changes and navigation to or from the page each go to the native view object.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Windows.Graphics.Display;
using PhoneDirect3DXamlAppInterop;

namespace WP8App
{
	public partial class MainPage : PhoneApplicationPage
	{
		public MainPage()
		{
			InitializeComponent();
			// Touch.FrameReported is application-wide, so touches are reported regardless of which
			// element they hit.
			Touch.FrameReported += _touchFrameReported;
			WP8Application app = (WP8Application)Application.Current;
			OrientationChanged += app.onOrientationChanged;
			OrientationChanged += _onOrientationChanged;
			// The Image must be sized before setImage, because DrawCallback sizes its bitmap from
			// these values.
			screenImage.Width = Application.Current.Host.Content.ActualWidth;
			screenImage.Height = Application.Current.Host.Content.ActualHeight;
			app.setImage(screenImage);
			app.getOsApp().startNativeApplication();
		}

		private void _touchFrameReported(object _sender, TouchFrameEventArgs _e)
		{
			WP8Application app = (WP8Application)Application.Current;
			// Each point's device Id is passed along so that simultaneous touches stay distinct.
			foreach (TouchPoint point in _e.GetTouchPoints(null))
			{
				switch (point.Action)
				{
					case TouchAction.Up:
						app.getOsApp().getView().onTouchUp(point.TouchDevice.Id, point.Position.X, point.Position.Y);
						break;

					case TouchAction.Down:
						app.getOsApp().getView().onTouchDown(point.TouchDevice.Id, point.Position.X, point.Position.Y);
						break;

					case TouchAction.Move:
						app.getOsApp().getView().onTouchMove(point.TouchDevice.Id, point.Position.X, point.Position.Y);
						break;
				}
			}
		}

		protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs _e)
		{
			WP8Application app = (WP8Application)Application.Current;
			app.getOsApp().onBackKeyPressed();
			// Cancelling stops the default back navigation away from this page; the key is left to
			// the native application.
			_e.Cancel = true;
		}

		protected void _onOrientationChanged(Object _sender, OrientationChangedEventArgs _e)
		{
			WP8Application app = (WP8Application)Application.Current;
			// LandscapeRight maps to LandscapeFlipped and PortraitDown to PortraitFlipped, and any
			// value not listed falls to Portrait.
			switch (_e.Orientation)
			{
				case Microsoft.Phone.Controls.PageOrientation.Portrait:
				case Microsoft.Phone.Controls.PageOrientation.PortraitUp:
				default:
					app.getOsApp().getView().setOrientation(DisplayOrientations.Portrait);
					break;

				case Microsoft.Phone.Controls.PageOrientation.PortraitDown:
					app.getOsApp().getView().setOrientation(DisplayOrientations.PortraitFlipped);
					break;

				case Microsoft.Phone.Controls.PageOrientation.LandscapeRight:
					app.getOsApp().getView().setOrientation(DisplayOrientations.LandscapeFlipped);
					break;

				case Microsoft.Phone.Controls.PageOrientation.Landscape:
				case Microsoft.Phone.Controls.PageOrientation.LandscapeLeft:
					app.getOsApp().getView().setOrientation(DisplayOrientations.Landscape);
					break;
			}
		}
		protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs _e)
		{
			WP8Application app = (WP8Application)Application.Current;
			// The native view is activated and deactivated as navigation enters and leaves this
			// page.
			app.getOsApp().getView().onActivate();
		}

		protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs _e)
		{
			WP8Application app = (WP8Application)Application.Current;
			app.getOsApp().getView().onDeactivate();
		}
	}
}
