// Stand-in for the PresentationFramework types that WPF parts' models and value converters hold (CollectionView,
// ListCollectionView, IValueConverter, ValueConversionAttribute), for Mono, which has no PresentationFramework: a class
// with a field or interface of those types cannot even load there. Register() makes this assembly answer Mono's requests
// for PresentationFramework; where the real one loads (Windows) it is never asked. A view here only passes on its
// source collection; it does no sorting, filtering, grouping or currency.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.Reflection;

namespace System.Windows.Data
{
    public class CollectionView : IEnumerable, INotifyCollectionChanged
    {
        public CollectionView(IEnumerable collection)
        {
            SourceCollection = collection;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public IEnumerable SourceCollection { get; }

        /// <summary>Tells the view's users to read the source collection again.</summary>
        public void Refresh()
        {
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public IEnumerator GetEnumerator()
        {
            return SourceCollection.GetEnumerator();
        }
    }

    public class ListCollectionView : CollectionView
    {
        public ListCollectionView(IList list)
            : base(list)
        {
        }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ValueConversionAttribute : Attribute
    {
        public ValueConversionAttribute(Type sourceType, Type targetType)
        {
            SourceType = sourceType;
            TargetType = targetType;
        }

        public Type SourceType { get; }

        public Type TargetType { get; }
    }
}

namespace WpfOnMono
{
    public static class PresentationFrameworkStandIn
    {
        private static bool s_registered;

        /// <summary>
        /// From now on, a request of the runtime for PresentationFramework that nothing else answers gets this assembly.
        /// Call it before the first method that uses one of its types is compiled.
        /// </summary>
        public static void Register()
        {
            if (!s_registered)
            {
                s_registered = true;
                AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
                    new AssemblyName(args.Name).Name == "PresentationFramework" ? typeof(PresentationFrameworkStandIn).Assembly : null;
            }
        }
    }
}
