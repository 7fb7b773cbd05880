// Stand-in for System.Windows of the phone: the application, its host, the dispatcher and message boxes.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace System.Windows
{
	public class Application
	{
		public static Application Current { get; private set; }
		public SilverlightHost Host { get; } = new SilverlightHost();
		public FrameworkElement RootVisual { get; set; }
		public IList ApplicationLifetimeObjects { get; } = new List<object>();
		public bool IsTerminated { get; private set; }
		public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

		public Application()
		{
			Current = this;
		}

		public void Terminate()
		{
			IsTerminated = true;
		}

		public static void LoadComponent(object _component, Uri _uri)
		{
			Xaml.build(_component, _component, Xaml.read(_component.GetType().Assembly, _uri));
		}

		internal void raiseUnhandledException(ApplicationUnhandledExceptionEventArgs _e)
		{
			UnhandledException?.Invoke(this, _e);
		}
	}

	public class SilverlightHost
	{
		public HostSettings Settings { get; } = new HostSettings();
		public HostContent Content { get; } = new HostContent();
	}

	public class HostSettings
	{
		public bool EnableFrameRateCounter { get; set; }
	}

	public class HostContent
	{
		/// <summary>
		/// The content size is fixed at 480 by 800 here, unlike the phone, where it follows the
		/// device's screen.
		/// </summary>
		public double ActualWidth { get; } = 480;
		public double ActualHeight { get; } = 800;
	}

	public class ApplicationUnhandledExceptionEventArgs : EventArgs
	{
		public Exception ExceptionObject { get; }
		public bool Handled { get; set; }

		public ApplicationUnhandledExceptionEventArgs(Exception _exception)
		{
			ExceptionObject = _exception;
		}
	}

	public class Deployment
	{
		public static Deployment Current { get; } = new Deployment();
		public Dispatcher Dispatcher { get; } = new Dispatcher();
	}

	public class Dispatcher
	{
		ConcurrentQueue<Action> m_queue = new ConcurrentQueue<Action>();

		public void BeginInvoke(Action _action)
		{
			m_queue.Enqueue(_action);
		}

		// Runs what is queued on the caller's thread, as the phone's UI thread would.
		public void DoEvents()
		{
			Action action;
			while (m_queue.TryDequeue(out action))
			{
				try
				{
					action();
				}
				catch (Exception exception)
				{
					ApplicationUnhandledExceptionEventArgs args = new ApplicationUnhandledExceptionEventArgs(exception);
					Application.Current.raiseUnhandledException(args);
					if (!args.Handled)
						throw;
				}
			}
		}
	}

	public enum MessageBoxButton
	{
		OK
	}

	public static class MessageBox
	{
		/// <summary>
		/// Show prints the caption and text, returns at once and returns no value. The phone's
		/// MessageBox waits for the user and returns a MessageBoxResult.
		/// </summary>
		public static void Show(string _text, string _caption, MessageBoxButton _button)
		{
			Console.WriteLine("message box: " + _caption + ": " + _text);
		}
	}

	public class FrameworkElement
	{
		internal Dictionary<string, object> m_names = new Dictionary<string, object>();

		public object FindName(string _name)
		{
			object found;
			m_names.TryGetValue(_name, out found);
			return found;
		}
	}
}
