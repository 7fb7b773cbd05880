// Stand-in for the phone's controls, images and bitmaps that WP8App's pages use.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Media;

namespace System.Windows.Controls
{
	public class Image : FrameworkElement
	{
		/// <summary>
		/// Width and Height default to 0 here, unlike Silverlight, where an unset size is NaN.
		/// </summary>
		public double Width { get; set; }
		public double Height { get; set; }
		public ImageSource Source { get; set; }
	}

	public class Grid : FrameworkElement
	{
		public IList Children { get; } = new List<object>();
	}
}

namespace System.Windows.Media
{
	public class ImageSource
	{
	}
}

namespace System.Windows.Media.Imaging
{
	public class WriteableBitmap : ImageSource
	{
		public int PixelWidth { get; }
		public int PixelHeight { get; }
		public int[] Pixels { get; }

		public WriteableBitmap(int _width, int _height)
		{
			PixelWidth = _width;
			PixelHeight = _height;
			Pixels = new int[_width * _height];
		}
	}
}
