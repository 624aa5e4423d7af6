// Replacement for the FontAwesome6 package (not served here): a plain stand-in. The icon
// controls hold the chosen icon and colour; the icon font itself is not shipped, so they draw
// nothing.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FontAwesome6
{
    /// <summary>The icons the program names.</summary>
    public enum EFontAwesomeIcon
    {
        None,
        Solid_Check,
        Solid_Xmark,
        Solid_CircleExclamation,
        Solid_TriangleExclamation,
        Solid_CircleInfo,
        Solid_CircleQuestion,
        Solid_Spinner,
        Solid_Rotate
    }

    /// <summary>An icon shown as text.</summary>
    public class FontAwesome : TextBlock
    {
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(EFontAwesomeIcon), typeof(FontAwesome), new PropertyMetadata(EFontAwesomeIcon.None));

        public EFontAwesomeIcon Icon
        {
            get { return (EFontAwesomeIcon)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public bool Spin { get; set; }
    }

    /// <summary>An icon shown as an image.</summary>
    public class ImageAwesome : Image
    {
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register(nameof(Icon), typeof(EFontAwesomeIcon), typeof(ImageAwesome), new PropertyMetadata(EFontAwesomeIcon.None));

        public static readonly DependencyProperty PrimaryColorProperty =
            DependencyProperty.Register(nameof(PrimaryColor), typeof(Brush), typeof(ImageAwesome), new PropertyMetadata(Brushes.Black));

        public EFontAwesomeIcon Icon
        {
            get { return (EFontAwesomeIcon)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        public Brush PrimaryColor
        {
            get { return (Brush)GetValue(PrimaryColorProperty); }
            set { SetValue(PrimaryColorProperty, value); }
        }

        public bool Spin { get; set; }
    }
}
