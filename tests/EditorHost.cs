using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using Beetle.Sl.EditorControl.Core;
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

        internal static Editor Start(string config = FullConfig, EditorStatusEnum status = EditorStatusEnum.Edit)
        {
            var editor = (Editor)XamlReader.Load(
                "<local:Editor xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\""
                + " xmlns:local=\"clr-namespace:Beetle.Sl.EditorControl;assembly=Beetle.Sl.EditorControl\""
                + " ToolBarGroupsConfig=\"" + config + "\" FontFamilyNames=\"SimSun:宋体,Arial:Arial\" EditorStatus=\"" + status + "\" />");
            Application.Current.RootVisual = editor;
            return editor;
        }

        internal static ToolBarItem Item(this Editor editor, string name)
        {
            return (ToolBarItem)editor.ToolBarGroups.SelectMany(g => g.Items).Single(i => i.Name == name);
        }

        /// <summary>Runs an item whose file dialog the user answers with this line.</summary>
        internal static void RunPicking(this Editor editor, string name, string line)
        {
            Console.SetIn(new StringReader(line + "\n"));
            editor.Item(name).Command.Execute(null);
        }

        /// <summary>Writes a small picture file and returns its path.</summary>
        internal static string WriteImage(byte[] bytes)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            File.WriteAllBytes(path, bytes);
            return path;
        }
    }
}
