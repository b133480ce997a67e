/*
 * Declares the contract for controls embedded in the editor that store byte content under a ResId
 * and are told through ResourceLoaded when resources are ready. Also defines the three editor
 * modes: Edit, Designer and View.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Beetle.Sl.EditorControl.Core
{
    internal interface IEditorControl
    {
        string ResId { get; set; }

        void ResourceLoaded(Editor editorInst);

        bool IsHasResours();

        byte[] GetBytes();

        void SetBytes(string resId,byte[] bytes);
    }

    public enum EditorStatusEnum
    {
        Edit,
        Designer,
        View
    }
}
