/*
 * Bindable checkbox item whose setter raises PropertyChanged on every assignment.
 */
namespace PrivoNo.Library
{
    class CheckBoxObject : InterfaceObject
    {
        private bool _IsChecked = false;
        public bool IsChecked
        {
            get { return _IsChecked; }
            set { _IsChecked = value; NotifyPropertyChanged(); }
        }
    }
}
