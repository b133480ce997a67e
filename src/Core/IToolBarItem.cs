/*
 * Contract for toolbar entries. It covers enabled, selected and popup-open flags, commands for the
 * main button and its popup, content for both parts, and a visual type for a plain or drop-down
 * button. Load attaches the editor, and UpdateVisual refreshes the item's state from it.
 */
using System.ComponentModel;
using System.Windows.Input;
using System.Windows;

namespace Beetle.Sl.EditorControl.Core
{
    public interface IToolBarItem : INotifyPropertyChanged
    {
        bool IsEnabled { get; set; }

        bool IsSelected { get; set; }

        bool IsOpenPopup { get; set; }

        string Name { get; }

        ICommand Command { get; }

        ICommand PopupCommand { get; }

        ToolBarItemVisualTypeEnum ToolBarItemVisualType { get; }

        UIElement Content { get; }

        UIElement PopupContent { get; }

        void Load(Editor editor);

        void UpdateVisual();
    }

    public enum ToolBarItemVisualTypeEnum
    {
        Button,
        DropDownButton
    }
}
