/*
 * Gives view models property storage keyed by the calling property's name, and an error store that
 * WPF bindings read through INotifyDataErrorInfo. Getters and setters call Get and Set without a
 * name, so CallerMemberName supplies the key. Errors are replaced per property, and each change
 * raises ErrorsChanged so bound controls refresh their error state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Dravovel.Supplementary
{
    /// <summary>
    /// Base of the view models: change notification, values kept by property name, and
    /// validation errors for bindings with ValidatesOnNotifyDataErrors.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        private readonly Dictionary<string, object?> values = new();
        private readonly Dictionary<string, List<string>> errors = new();

        public event PropertyChangedEventHandler? PropertyChanged;
        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

        /// <summary>
        /// A property whose error list was set to an empty list does not count as an error.
        /// </summary>
        public bool HasErrors => errors.Any(e => e.Value.Count > 0);

        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected T Get<T>([CallerMemberName] string propertyName = "")
        {
            // A missing key and a value of another type both yield default, so an unset int reads
            // 0 and an unset reference reads null.
            return values.TryGetValue(propertyName, out var value) && value is T typed ? typed : default!;
        }

        protected void Set<T>(T value, [CallerMemberName] string propertyName = "")
        {
            // PropertyChanged is raised even when the new value equals the old one.
            values[propertyName] = value;
            OnPropertyChanged(propertyName);
        }

        public IEnumerable GetErrors(string? propertyName)
        {
            // A null or unknown name gives an empty sequence, never null.
            return propertyName != null && errors.TryGetValue(propertyName, out var list) ? list : Enumerable.Empty<string>();
        }

        public void SetErrors(string propertyName, List<string> propertyErrors)
        {
            errors[propertyName] = propertyErrors;
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public void ClearErrors(string propertyName)
        {
            if (errors.Remove(propertyName))
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        public void ClearErrors()
        {
            // The keys are copied with ToList because ClearErrors removes entries during the loop.
            foreach (var propertyName in errors.Keys.ToList())
                ClearErrors(propertyName);
        }
    }
}
