// Stands in for the phone SDK's generated MainPage.g.cs: loads MainPage.xaml and fills the named fields.
namespace WP8App
{
	public partial class MainPage
	{
		internal System.Windows.Controls.Grid LayoutRoot;
		internal System.Windows.Controls.Image screenImage;

		private void InitializeComponent()
		{
			System.Windows.Application.LoadComponent(this, new System.Uri("/WP8App;component/MainPage.xaml", System.UriKind.Relative));
			LayoutRoot = (System.Windows.Controls.Grid)FindName("LayoutRoot");
			screenImage = (System.Windows.Controls.Image)FindName("screenImage");
		}
	}
}
