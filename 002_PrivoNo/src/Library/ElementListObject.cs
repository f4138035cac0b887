/*
 * Bindable list row holding a unique id string and a selection flag, each raising PropertyChanged
 * when set.
 */
namespace PrivoNo.Library
{
    class ElementListObject : InterfaceObject
    {
        private string _UniqueId;
        public string UniqueId
        {
            get { return _UniqueId; }
            set { _UniqueId = value; NotifyPropertyChanged(); }
        }

        private bool _Selected;
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; NotifyPropertyChanged(); }
        }
    }
}
