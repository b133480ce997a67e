using System;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using Beetle.Sl.EditorControl;

// A host page of the control: reads an Editor from XAML, makes it the root visual and prints its toolbar.
class Program
{
    static void Main()
    {
        var editor = (Editor)XamlReader.Load(
            "<local:Editor xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"" +
            " xmlns:local=\"clr-namespace:Beetle.Sl.EditorControl;assembly=Beetle.Sl.EditorControl\"" +
            " ToolBarGroupsConfig=\"SetFontBold,SetFontItalic,SetFontUnderline;SetFontColor,SetFontFamily,SetFontSize;" +
            "TextAlignmentLeft,TextAlignmentCenter,TextAlignmentRight,TextAlignmentJustify;InsertImage,OpenLocalFile,SaveAsLocalFile,EditorStatus\"" +
            " FontFamilyNames=\"SimSun:宋体,Arial:Arial\" />");
        Application.Current.RootVisual = editor;
        foreach (var group in editor.ToolBarGroups)
            Console.WriteLine(string.Join(", ", group.Items.Select(item => item.Name)));
    }
}
