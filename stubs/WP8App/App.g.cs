// Stands in for the phone SDK's generated App.g.cs: loads App.xaml onto the application.
namespace WP8App
{
	public partial class WP8Application
	{
		private void InitializeComponent()
		{
			System.Windows.Application.LoadComponent(this, new System.Uri("/WP8App;component/App.xaml", System.UriKind.Relative));
		}
	}
}
