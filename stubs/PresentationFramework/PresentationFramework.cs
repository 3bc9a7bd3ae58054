// Stand-in for the PresentationFramework types that the insights widgets' models and value converters hold
// (CollectionView, ListCollectionView, IValueConverter, ValueConversionAttribute), for Mono, which has no
// PresentationFramework: a class with a field or interface of those types cannot even load there. A view here only passes
// on its source collection; it does no sorting, filtering, grouping or currency.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;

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
