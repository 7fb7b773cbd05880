// Stand-in for the phone's frame, pages and navigation; Reset, Leave, Return, Turn and PressBack are the phone's side.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Navigation
{
	public enum NavigationMode
	{
		New,
		Back,
		Reset
	}

	public class NavigationEventArgs : EventArgs
	{
		public NavigationMode NavigationMode { get; }

		public NavigationEventArgs(NavigationMode _mode)
		{
			NavigationMode = _mode;
		}
	}

	public class NavigationFailedEventArgs : EventArgs
	{
	}
}

namespace Microsoft.Phone.Controls
{
	public enum PageOrientation
	{
		None,
		Portrait,
		PortraitUp,
		PortraitDown,
		Landscape,
		LandscapeLeft,
		LandscapeRight
	}

	public enum SupportedPageOrientation
	{
		Portrait,
		Landscape,
		PortraitOrLandscape
	}

	public class OrientationChangedEventArgs : EventArgs
	{
		public PageOrientation Orientation { get; }

		public OrientationChangedEventArgs(PageOrientation _orientation)
		{
			Orientation = _orientation;
		}
	}

	public class PhoneApplicationPage : FrameworkElement
	{
		public object Content { get; set; }
		public SupportedPageOrientation SupportedOrientations { get; set; }
		public PageOrientation Orientation { get; set; }
		public event EventHandler<OrientationChangedEventArgs> OrientationChanged;

		protected internal virtual void OnBackKeyPress(CancelEventArgs _e)
		{
		}

		protected internal virtual void OnNavigatedTo(NavigationEventArgs _e)
		{
		}

		protected internal virtual void OnNavigatedFrom(NavigationEventArgs _e)
		{
		}

		public void Turn(PageOrientation _orientation)
		{
			Orientation = _orientation;
			OrientationChanged?.Invoke(this, new OrientationChangedEventArgs(_orientation));
		}

		// Returns whether the page cancelled the Back key.
		public bool PressBack()
		{
			CancelEventArgs args = new CancelEventArgs();
			OnBackKeyPress(args);
			return args.Cancel;
		}
	}

	public class PhoneApplicationFrame : FrameworkElement
	{
		Stack<PhoneApplicationPage> m_backStack = new Stack<PhoneApplicationPage>();

		public PhoneApplicationPage Content { get; private set; }
		public IEnumerable<PhoneApplicationPage> BackStack { get { return m_backStack; } }
		public event EventHandler<NavigationEventArgs> Navigated;
		public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

		/// <summary>
		/// Navigation here is finished before Navigate returns, and Navigate returns nothing. The
		/// phone's frame navigates asynchronously and returns a bool.
		/// </summary>
		public void Navigate(Uri _uri)
		{
			System.Reflection.Assembly assembly = Application.Current.GetType().Assembly;
			XElement xaml = Xaml.read(assembly, _uri);
			if (xaml == null)
			{
				NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
				return;
			}
			PhoneApplicationPage page = (PhoneApplicationPage)assembly.CreateInstance(xaml.Attribute(Xaml.X + "Class").Value);
			if (Content != null)
			{
				Content.OnNavigatedFrom(new NavigationEventArgs(NavigationMode.New));
				m_backStack.Push(Content);
			}
			Content = page;
			Navigated?.Invoke(this, new NavigationEventArgs(NavigationMode.New));
			page.OnNavigatedTo(new NavigationEventArgs(NavigationMode.New));
		}

		public PhoneApplicationPage RemoveBackEntry()
		{
			return m_backStack.Count == 0 ? null : m_backStack.Pop();
		}

		public void Reset()
		{
			Navigated?.Invoke(this, new NavigationEventArgs(NavigationMode.Reset));
		}

		public void Leave()
		{
			Content.OnNavigatedFrom(new NavigationEventArgs(NavigationMode.New));
		}

		public void Return()
		{
			Content.OnNavigatedTo(new NavigationEventArgs(NavigationMode.Back));
		}
	}
}
