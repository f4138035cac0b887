/*
 * Base for bindable UI items. It provides a Name property and the PropertyChanged plumbing used by
 * the derived setters.
 */
using System.ComponentModel;

namespace PrivoNo.Library
{
    abstract class InterfaceObject : INotifyPropertyChanged
    {
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value; NotifyPropertyChanged(); }
        }
        public event PropertyChangedEventHandler? PropertyChanged;
        /// <summary>
        /// Setters call this without a name, so listeners receive an empty property name, which WPF
        /// binding treats as all properties changed.
        /// </summary>
        protected void NotifyPropertyChanged(string propertyName = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
