/*
 * Bindable group of toolbar items. Items is created on first read and has no setter, so a group is
 * filled by adding to that collection.
 */
using System.Collections.ObjectModel;

namespace Beetle.Sl.EditorControl.Core
{
    public class ToolBarGroup : ViewModel
    {
        private ObservableCollection<IToolBarItem> _items;
        public ObservableCollection<IToolBarItem> Items {
            get
            {
                if (_items == null)
                {
                    _items=new ObservableCollection<IToolBarItem>();
                }
                return _items;
            } 
        }
    }
}
