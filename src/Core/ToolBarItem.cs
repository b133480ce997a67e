/*
 * Base class for toolbar buttons. Each item gets the editor through Load, exposes a main Command
 * and a PopupCommand that can run only while IsEnabled is true, and builds its button picture
 * lazily from ImageButtonUri. Subclasses override OnCommand for the main action, UpdateVisual to
 * sync IsEnabled, IsSelected and the picture with the editor, and PopupContent with
 * ToolBarItemVisualType for drop-down items.
 */
using System;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Beetle.Sl.EditorControl.Core
{
    public abstract class ToolBarItem
        : ViewModel, IToolBarItem
    {
        /// <summary>
        /// Items start enabled, so the commands can run before any UpdateVisual call.
        /// </summary>
        private bool _isEnabled = true;
        private bool _isSelected = false;
        private ICommand _Command;
        private ICommand _popupCommand;
        private UIElement _content;
        private Uri _imageButtonUri;
        private bool _isOpenPopup;

        public abstract string Name { get; }

        public Editor Editor { get; private set; }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("IsEnabled");
                // Bound buttons ask CanExecute again, so the gate takes effect at once.
                if (_Command != null) ((DelegateCommand)_Command).RaiseCanExecuteChanged();
                if (_popupCommand != null) ((DelegateCommand)_popupCommand).RaiseCanExecuteChanged();
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public bool IsOpenPopup
        {
            get { return _isOpenPopup; }
            set
            {
                _isOpenPopup = value;
                RaisePropertyChanged("IsOpenPopup");
            }
        }

        public ICommand Command
        {
            get
            {
                if (_Command == null)
                {
                    // Created once on first read, so bindings keep one instance. Its CanExecute
                    // reads IsEnabled, and setting IsEnabled raises CanExecuteChanged.
                    _Command = new DelegateCommand(OnCommand, CanExcuteCommand);
                }
                return _Command;
            }
        }

        public ICommand PopupCommand
        {
            get
            {
                if (_popupCommand == null)
                {
                    // Uses the same IsEnabled gate as Command.
                    _popupCommand = new DelegateCommand(OnPopupCommand, CanExcuteCommand);
                }
                return _popupCommand;
            }
        }

        public virtual ToolBarItemVisualTypeEnum ToolBarItemVisualType
        {
            get { return ToolBarItemVisualTypeEnum.Button; }
        }

        public virtual UIElement Content
        {
            get
            {
                // With no ImageButtonUri yet there is no picture and nothing is cached, so a later
                // read can still build one.
                if (ImageButtonUri == null)
                {
                    return null;
                }
                if (_content == null)
                {
                    // The Image wraps the shared buttonBmp, so a later ImageButtonUri change
                    // updates the picture of this cached Image in place.
                    var image = new Image()
                    {
                        Source = buttonBmp,
                        Width = 16,
                        Height = 16
                    };

                    _content = image;
                }
                return _content;
            }
        }

        public virtual UIElement PopupContent
        {
            get
            {
                return null;
            }
        }

        public virtual Uri ImageButtonUri
        {
            get
            {
                return _imageButtonUri;
            }
            set
            {
                _imageButtonUri = value;
                // Rewrites the source of the one BitmapImage instead of making a new one; no
                // property change is raised for this property.
                buttonBmp.UriSource = value;
            }
        }

        public virtual void UpdateVisual()
        {

        }

        public virtual void Load(Editor editor)
        {
            this.Editor = editor;
        }

        /// <summary>
        /// Field initializers run before any constructor body, so subclass constructors may already
        /// set ImageButtonUri.
        /// </summary>
        private BitmapImage buttonBmp = new BitmapImage(); //按钮图片

        public virtual void OnCommand(object arg)
        {

        }

        /// <summary>
        /// Default drop-down action: flips the selected look and the popup open state together, so
        /// a second call closes it.
        /// </summary>
        public virtual void OnPopupCommand(object arg)
        {
            this.IsSelected = !this.IsSelected;
            this.IsOpenPopup = !this.IsOpenPopup;
        }


        /// <summary>
        /// Gate for both commands; an override changes when either can run, but CanExecuteChanged
        /// is raised only from the IsEnabled setter.
        /// </summary>
        public virtual bool CanExcuteCommand()
        {
            return IsEnabled;
        }

    }

}
