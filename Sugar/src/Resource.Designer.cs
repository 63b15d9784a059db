#pragma warning disable 1591

namespace Sugar.Platforms.Android
{
    /// <summary>
    /// Written by hand: no Android build makes it here.
    /// </summary>
    public partial class Resource
    {
        public partial class Color
        {
            public const int colorPrimary = 0x7f050000;
        }

        public partial class Id
        {
            public const int imageView = 0x7f080000;
            public const int vpPager = 0x7f080001;
            public const int pager_header = 0x7f080002;
            public const int webview = 0x7f080003;
            public const int progressBar = 0x7f080004;
            public const int nointernet = 0x7f080005;
        }

        public partial class Layout
        {
            public const int activity_main = 0x7f0b0000;
            public const int fragment_first = 0x7f0b0001;
        }
    }
}
