// Stand-in for the native oswp8 component: keeps the app's callbacks and plays a native app that draws a blank frame.
using System;
using System.Collections.Generic;
using Windows.Graphics.Display;

namespace oswp8
{
	public interface IManagedDrawCallback
	{
		int getWidth();
		int getHeight();
		void draw(byte[] _pPixels, int _nDataSize, int _nWidth, int _nHeight);
	}

	public interface IManagedPowerCallback
	{
		void setKeepBacklight(bool _bKeepBacklight);
		bool isBatteryCharging();
	}

	public interface IManagedCellPhoneCallback
	{
		void call(string _strNumber);
		void sendSMS(string _strNumber, string _strMessage);
	}

	public interface ISystemMessageCall
	{
		void showSystemMessage(string _strTitle, string _strMessage);
	}

	public interface IAppTerminateCall
	{
		void terminate();
	}

	public sealed class OslibApplication
	{
		View m_view = new View();

		public IManagedDrawCallback DrawCallback { get; private set; }
		public IManagedPowerCallback PowerCallback { get; private set; }
		public IManagedCellPhoneCallback CellPhoneCallback { get; private set; }
		public ISystemMessageCall SystemMessageCall { get; private set; }
		public IAppTerminateCall AppTerminateCall { get; private set; }

		public void setManagedDrawCallback(IManagedDrawCallback _callback)
		{
			DrawCallback = _callback;
		}

		public void setManagedPowerCallback(IManagedPowerCallback _callback)
		{
			PowerCallback = _callback;
		}

		public void setManagedCellPhoneCallback(IManagedCellPhoneCallback _callback)
		{
			CellPhoneCallback = _callback;
		}

		public void setSystemMessageCall(ISystemMessageCall _callback)
		{
			SystemMessageCall = _callback;
		}

		public void setAppTerminateCall(IAppTerminateCall _callback)
		{
			AppTerminateCall = _callback;
		}

		public void startNativeApplication()
		{
			int width = DrawCallback.getWidth();
			int height = DrawCallback.getHeight();
			DrawCallback.draw(new byte[width * height * 4], width * height * 4, width, height);
		}

		public View getView()
		{
			return m_view;
		}

		// The native app has nothing to go back to, so the Back key ends it.
		public void onBackKeyPressed()
		{
			AppTerminateCall.terminate();
		}
	}

	public sealed class View
	{
		public List<string> Told { get; } = new List<string>();

		void tell(string _what)
		{
			Told.Add(_what);
			Console.WriteLine("view: " + _what);
		}

		public void onTouchDown(int _id, double _x, double _y)
		{
			tell("down " + _id + " " + _x + " " + _y);
		}

		public void onTouchMove(int _id, double _x, double _y)
		{
			tell("move " + _id + " " + _x + " " + _y);
		}

		public void onTouchUp(int _id, double _x, double _y)
		{
			tell("up " + _id + " " + _x + " " + _y);
		}

		public void setOrientation(DisplayOrientations _orientation)
		{
			tell("orientation " + _orientation);
		}

		public void onActivate()
		{
			tell("activate");
		}

		public void onDeactivate()
		{
			tell("deactivate");
		}
	}
}
