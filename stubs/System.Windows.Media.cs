// Stand-in for the Silverlight 5 runtime (System.Windows.Media and below, System.Windows.Input):
// brushes, fonts, images and effects keep what they are given; nothing is drawn. The mouse is
// raised by the host part, as the device would.
using System.Collections.ObjectModel;
using System.IO;

namespace System.Windows.Media
{
    public enum Stretch { None, Fill, Uniform, UniformToFill }

    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b) { return new Color { A = a, R = r, G = g, B = b }; }

        public override string ToString() { return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B); }
    }

    public static class Colors
    {
        public static Color Black { get { return Color.FromArgb(255, 0, 0, 0); } }
        public static Color Gray { get { return Color.FromArgb(255, 128, 128, 128); } }
        public static Color White { get { return Color.FromArgb(255, 255, 255, 255); } }
    }

    public abstract class Brush { }

    public sealed class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) { Color = color; }
        public Color Color { get; set; }
    }

    public sealed class FontFamily
    {
        public FontFamily(string familyName) { Source = familyName; }
        public string Source { get; }
        public override string ToString() { return Source; }
    }

    public sealed class DoubleCollection : Collection<double> { }

    public abstract class ImageSource : DependencyObject { }
}

namespace System.Windows.Media.Imaging
{
    public abstract class BitmapSource : ImageSource
    {
        internal MemoryStream Source;

        /// <summary>Reads the picture from the stream's position on, as the decoder does; a stream
        /// with nothing left to read fails to decode.</summary>
        public void SetSource(Stream streamSource)
        {
            Source = new MemoryStream();
            streamSource.CopyTo(Source);
            if (Source.Length == 0)
                throw new InvalidOperationException("The image stream holds no data to decode.");
        }
    }

    public sealed class BitmapImage : BitmapSource
    {
        public Uri UriSource { get; set; }
    }
}

namespace System.Windows.Media.Effects
{
    public abstract class Effect : DependencyObject { }

    public sealed class PixelShader
    {
        public Uri UriSource { get; set; }
    }

    /// <summary>Keeps its shader and property values; no shader runs.</summary>
    public abstract class ShaderEffect : Effect
    {
        protected PixelShader PixelShader { get; set; }

        protected static DependencyProperty RegisterPixelShaderSamplerProperty(string dpName, Type ownerType, int samplerRegisterIndex)
        {
            return DependencyProperty.Register(dpName, typeof(Brush), ownerType, null);
        }

        protected static PropertyChangedCallback PixelShaderConstantCallback(int floatRegisterIndex)
        {
            return (d, e) => { };
        }

        protected void UpdateShaderValue(DependencyProperty dp) { }
    }
}

namespace System.Windows.Media.Animation
{
    /// <summary>Holds the namespace that the project names; no animation runs here.</summary>
    internal static class Storyboard { }
}

namespace System.Windows.Ink
{
    /// <summary>Holds the namespace that the project names; no ink is drawn here.</summary>
    internal static class StrokeCollection { }
}

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseEventArgs : RoutedEventArgs
    {
        internal Point Position;

        /// <summary>No layout runs here, so a position is the same to every element.</summary>
        public Point GetPosition(UIElement relativeTo) { return Position; }
    }

    public sealed class MouseButtonEventArgs : MouseEventArgs { }

    public sealed class Cursor { }

    public static class Cursors
    {
        public static Cursor SizeNWSE { get; } = new Cursor();
    }

    /// <summary>The host part's way to raise the left button and moves as the device would: on the
    /// element that has captured the mouse, else on the one under the pointer, then up its parents.</summary>
    public static class MouseDevice
    {
        internal enum Kind { Down, Move, Up }

        internal static UIElement Captured;

        public static void LeftButtonDown(UIElement over, Point position) { Raise(Kind.Down, over, position); }
        public static void Move(UIElement over, Point position) { Raise(Kind.Move, over, position); }
        public static void LeftButtonUp(UIElement over, Point position) { Raise(Kind.Up, over, position); }

        private static void Raise(Kind kind, UIElement over, Point position)
        {
            UIElement source = Captured ?? over;
            MouseButtonEventArgs args = new MouseButtonEventArgs { Position = position };
            for (UIElement e = source; e != null; e = e.VisualParent)
                e.RaiseMouse(kind, args);
        }
    }
}
