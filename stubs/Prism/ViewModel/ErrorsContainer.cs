// Stands in for Prism 4's Microsoft.Practices.Prism.ViewModel.ErrorsContainer: only the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Microsoft.Practices.Prism.ViewModel
{
    /// <summary>
    /// Keeps validation errors by property name and reports each change of a property's errors
    /// through the given callback.
    /// </summary>
    public class ErrorsContainer<T>
    {
        private readonly Dictionary<string, List<T>> errors = new Dictionary<string, List<T>>();
        private readonly Action<string> raiseErrorsChanged;

        public ErrorsContainer(Action<string> raiseErrorsChanged)
        {
            this.raiseErrorsChanged = raiseErrorsChanged;
        }

        public bool HasErrors
        {
            get { return errors.Count > 0; }
        }

        public IEnumerable<T> GetErrors(string propertyName)
        {
            List<T> list;
            if (propertyName != null && errors.TryGetValue(propertyName, out list))
                return list;
            return new List<T>();
        }

        public void ClearErrors(string propertyName)
        {
            SetErrors(propertyName, new List<T>());
        }

        public void SetErrors<TProperty>(Expression<Func<TProperty>> propertyExpression, IEnumerable<T> propertyErrors)
        {
            SetErrors(((MemberExpression)propertyExpression.Body).Member.Name, propertyErrors);
        }

        /// <summary>
        /// A null property name throws here from the dictionary lookup, whereas Prism's container
        /// files null under the empty string.
        /// </summary>
        public void SetErrors(string propertyName, IEnumerable<T> propertyErrors)
        {
            bool changed = errors.ContainsKey(propertyName);
            var list = (propertyErrors ?? Enumerable.Empty<T>()).ToList();
            if (list.Count > 0)
            {
                errors[propertyName] = list;
                changed = true;
            }
            else
            {
                errors.Remove(propertyName);
            }
            if (changed)
                raiseErrorsChanged(propertyName);
        }
    }
}
