/*
 * Base class for editor commands: it holds the editor passed to Load, an IsEnabled flag that
 * notifies bindings, and a command text and Excute method that subclasses override.
 */
using System.ComponentModel;

namespace Beetle.Sl.EditorControl.Core
{
    public class DocCommand
        : ViewModel, IDocCommand
    {
        private bool _isEnabled;

        /// <summary>
        /// 初始化的编辑器
        /// </summary>
        public Editor Editor { get; private set; }

        public virtual string CommandText
        {
            get { return string.Empty; }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
            }
        }

        public virtual void Excute(object parameter)
        {

        }

        /// <summary>
        /// Editor stays null until Load runs, so Excute overrides need Load called first.
        /// </summary>
        public virtual void Load(Editor editor)
        {
            this.Editor = editor;
        }
    }
}
