// Stand-in for the Xamarin.Forms.Extended.InfiniteScrolling package, which is not served here: only
// the members the app calls. The paging is real: when a ListView shows its last row, the collection
// can load more and is not already loading, the next page is loaded and added.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace Xamarin.Forms.Extended
{
    public interface IInfiniteScrollLoader
    {
        Task LoadMoreAsync();
    }

    public class InfiniteScrollCollection<T> : ObservableCollection<T>, IInfiniteScrollLoader
    {
        public Func<Task<IEnumerable<T>>> OnLoadMore { get; set; }

        public Func<bool> OnCanLoadMore { get; set; }

        public bool IsLoadingMore { get; private set; }

        public bool CanLoadMore => OnCanLoadMore?.Invoke() ?? true;

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
                Add(item);
        }

        public async Task LoadMoreAsync()
        {
            if (IsLoadingMore || OnLoadMore == null || !CanLoadMore)
                return;
            IsLoadingMore = true;
            try
            {
                AddRange(await OnLoadMore() ?? new T[0]);
            }
            finally
            {
                IsLoadingMore = false;
            }
        }
    }

    public class InfiniteScrollBehavior : Behavior<ListView>
    {
        /// <summary>
        /// The package's behavior sets IsLoadingMore itself while a page loads. This one only reads
        /// it, so a binding never sees it change.
        /// </summary>
        public static readonly BindableProperty IsLoadingMoreProperty =
            BindableProperty.Create(nameof(IsLoadingMore), typeof(bool), typeof(InfiniteScrollBehavior), false);

        public bool IsLoadingMore
        {
            get { return (bool)GetValue(IsLoadingMoreProperty); }
            set { SetValue(IsLoadingMoreProperty, value); }
        }

        protected override void OnAttachedTo(ListView bindable)
        {
            base.OnAttachedTo(bindable);
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnListBindingContextChanged;
            bindable.ItemAppearing += OnItemAppearing;
        }

        protected override void OnDetachingFrom(ListView bindable)
        {
            bindable.BindingContextChanged -= OnListBindingContextChanged;
            bindable.ItemAppearing -= OnItemAppearing;
            base.OnDetachingFrom(bindable);
        }

        void OnListBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((ListView)sender).BindingContext;
        }

        async void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            var items = ((ListView)sender).ItemsSource as System.Collections.IList;
            if (IsLoadingMore || !(items is IInfiniteScrollLoader loader) || items.Count == 0 || !Equals(items[items.Count - 1], e.Item))
                return;
            await loader.LoadMoreAsync();
        }
    }
}
