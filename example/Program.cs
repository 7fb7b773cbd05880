// Plays the phone's part: starts WP8Application on MainPage.xaml and hands it the touches, turns and keys it reads.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;
using WP8App;

WP8Application app = new WP8Application();
app.RootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
// The empty start means the first pass handles no command, yet it still runs the dispatcher and
// prints the screen size before any input is read.
string line = "";
do
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	PhoneApplicationPage page = app.RootFrame.Content;
	switch (words.Length == 0 ? "" : words[0])
	{
		case "":
			break;
		case "down":
		case "move":
		case "up":
			// The verb names the TouchAction and is parsed ignoring case, so "down" gives Down.
			// Coordinates use the invariant culture, so "10.5" needs a dot in any locale.
			Touch.ReportFrame(new TouchPoint(int.Parse(words[1]), Enum.Parse<TouchAction>(words[0], true),
				double.Parse(words[2], CultureInfo.InvariantCulture), double.Parse(words[3], CultureInfo.InvariantCulture)));
			break;
		case "turn":
			page.Turn(Enum.Parse<PageOrientation>(words[1]));
			break;
		case "back":
			page.PressBack();
			break;
		case "leave":
			app.RootFrame.Leave();
			break;
		case "return":
			app.RootFrame.Return();
			break;
		default:
			Console.WriteLine("lines: down|move|up ID X Y, turn ORIENTATION, back, leave, return");
			break;
	}
	// Queued work runs here, so whatever the command posted to the dispatcher, such as a drawn
	// frame, reaches the image before its size is printed.
	Deployment.Current.Dispatcher.DoEvents();
	Image image = (Image)page.FindName("screenImage");
	WriteableBitmap bitmap = (WriteableBitmap)image.Source;
	Console.WriteLine("screen: image " + image.Width + "x" + image.Height + ", bitmap " + bitmap.PixelWidth + "x" + bitmap.PixelHeight);
}
while (!app.IsTerminated && (line = Console.ReadLine()) != null);
