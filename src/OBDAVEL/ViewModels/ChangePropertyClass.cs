/*
 * Gives view models change notification: SetProperty writes a backing field, raises
 * PropertyChanged only when the new value differs, and returns whether it did.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace OBDAVEL.ViewModels
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged when a value really changes.
    /// </summary>
    public class ChangePropertyClass : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T Field, T Value, string PropertyName)
        {
            // Uses the type's default equality, so an equal string raises nothing, while a new
            // list with the same items still counts as a change.
            if (EqualityComparer<T>.Default.Equals(Field, Value))
                return false;
            Field = Value;
            OnPropertyChanged(PropertyName);
            return true;
        }

        protected void OnPropertyChanged(string PropertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }
    }
}
