using WP8App.Resources;

namespace PhoneDirect3DXamlAppInterop
{
    /// <summary>
    /// Provide access to string resources.
    /// </summary>
    public class LocalizedStrings
    {
        /// <summary>
        /// All LocalizedStrings objects share this one resource instance.
        /// </summary>
        private static AppResources _localizedResources = new AppResources();

        public AppResources LocalizedResources { get { return _localizedResources; } }
    }
}
