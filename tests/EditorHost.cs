using System.Windows;
using System.Windows.Markup;
using Xunit;

// Tests share the root visual and standard input, as one host page does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Beetle.Sl.EditorControl.Tests
{
    /// <summary>Starts an editor as a host page does: read from XAML, then made the root visual.</summary>
    internal static class EditorHost
    {
        internal const string FullConfig = "SetFontBold,SetFontItalic,SetFontUnderline;SetFontColor,SetFontFamily,SetFontSize;"
            + "TextAlignmentLeft,TextAlignmentCenter,TextAlignmentRight,TextAlignmentJustify;InsertImage,OpenLocalFile,SaveAsLocalFile,EditorStatus";

        internal static Editor Start(string config = FullConfig)
        {
            var editor = (Editor)XamlReader.Load(
                "<local:Editor xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\""
                + " xmlns:local=\"clr-namespace:Beetle.Sl.EditorControl;assembly=Beetle.Sl.EditorControl\""
                + " ToolBarGroupsConfig=\"" + config + "\" FontFamilyNames=\"SimSun:宋体,Arial:Arial\" />");
            Application.Current.RootVisual = editor;
            return editor;
        }
    }
}
