/*
 * Contract for editor commands named by CommandText. Load attaches a command to an Editor, and
 * Excute runs it with a parameter whose shape each command defines.
 */
using System.ComponentModel;

namespace Beetle.Sl.EditorControl.Core
{
    public interface IDocCommand : INotifyPropertyChanged
    {
        Editor Editor { get; }

        string CommandText { get; }

        bool IsEnabled { get; set; }

        void Load(Editor editor);

        void Excute(object parameter);
    }
}
