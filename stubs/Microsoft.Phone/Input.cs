// Stand-in for the phone's touch input: the host reports frames of touch points.
namespace System.Windows
{
	public struct Point
	{
		public double X { get; set; }
		public double Y { get; set; }
	}
}

namespace System.Windows.Input
{
	public enum TouchAction
	{
		Down,
		Move,
		Up
	}

	public class TouchDevice
	{
		public int Id { get; set; }
	}

	public class TouchPoint
	{
		public TouchAction Action { get; }
		public TouchDevice TouchDevice { get; }
		public Point Position { get; }

		public TouchPoint(int _id, TouchAction _action, double _x, double _y)
		{
			Action = _action;
			TouchDevice = new TouchDevice { Id = _id };
			Position = new Point { X = _x, Y = _y };
		}
	}

	public class TouchFrameEventArgs : EventArgs
	{
		TouchPoint[] m_points;

		public TouchFrameEventArgs(TouchPoint[] _points)
		{
			m_points = _points;
		}

		// The points are reported relative to the app's content, which is all WP8App asks for.
		public TouchPoint[] GetTouchPoints(FrameworkElement _relativeTo)
		{
			return m_points;
		}
	}

	public static class Touch
	{
		public static event EventHandler<TouchFrameEventArgs> FrameReported;

		public static void ReportFrame(params TouchPoint[] _points)
		{
			FrameReported?.Invoke(null, new TouchFrameEventArgs(_points));
		}
	}
}
