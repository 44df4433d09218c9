// Stand-in for SfListView of Syncfusion.Maui.ListView (not served here): it shows its items through
// ItemTemplate as MAUI views, grouped and filtered by its DataSource; a tap on a row raises
// ItemTapped and runs TapCommand, a swipe on a row raises SwipeStarting and SwipeEnded.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;

namespace Syncfusion.Maui.ListView;

/// <summary>
/// A list of rows built from <see cref="ItemsSource"/>. Each row is the <see cref="ItemTemplate"/>
/// view of one item (BindingContext = the item) held by the list, so templates reach the page
/// through their parents. Each row carries a TapGestureRecognizer and, with
/// <see cref="AllowSwiping"/>, a SwipeGestureRecognizer.
/// </summary>
public class SfListView : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty =
        BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null, propertyChanged: OnItemsSourceChanged);

    public static readonly BindableProperty ItemTemplateProperty =
        BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: OnLayoutChanged);

    public static readonly BindableProperty GroupHeaderTemplateProperty =
        BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: OnLayoutChanged);

    public static readonly BindableProperty AllowSwipingProperty =
        BindableProperty.Create(nameof(AllowSwiping), typeof(bool), typeof(SfListView), false, propertyChanged: OnLayoutChanged);

    public static readonly BindableProperty TapCommandProperty =
        BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(SfListView));

    private readonly VerticalStackLayout rows = new();
    private Syncfusion.Maui.DataSource.DataSource dataSource;
    private View swipeView;
    private Dictionary<object, View> itemRows = new(ReferenceEqualityComparer.Instance);
    private Dictionary<object, View> groupHeaders = new();

    public SfListView()
    {
        Content = rows;
        DataSource = new Syncfusion.Maui.DataSource.DataSource();
    }

    public event EventHandler<ItemTappedEventArgs> ItemTapped;

    public event EventHandler<SwipeStartingEventArgs> SwipeStarting;

    public event EventHandler<SwipeEndedEventArgs> SwipeEnded;

    public IEnumerable ItemsSource
    {
        get => (IEnumerable)GetValue(ItemsSourceProperty);
        set => SetValue(ItemsSourceProperty, value);
    }

    public DataTemplate ItemTemplate
    {
        get => (DataTemplate)GetValue(ItemTemplateProperty);
        set => SetValue(ItemTemplateProperty, value);
    }

    /// <summary>
    /// The header shown above each group; its BindingContext has the group's <c>Key</c>. A
    /// template whose content is a ViewCell shows the cell's View.
    /// </summary>
    public DataTemplate GroupHeaderTemplate
    {
        get => (DataTemplate)GetValue(GroupHeaderTemplateProperty);
        set => SetValue(GroupHeaderTemplateProperty, value);
    }

    /// <summary>
    /// Shown in a row swiped to the left (a negative offset) until the swipe is reset.
    /// </summary>
    public DataTemplate EndSwipeTemplate { get; set; }

    public bool AllowSwiping
    {
        get => (bool)GetValue(AllowSwipingProperty);
        set => SetValue(AllowSwipingProperty, value);
    }

    /// <summary>
    /// The offset a swipe reports: negative to the left, positive to the right.
    /// </summary>
    public double SwipeThreshold { get; set; } = 100;

    /// <summary>
    /// Run on a row tap with the <see cref="ItemTappedEventArgs"/> as its parameter.
    /// </summary>
    public ICommand TapCommand
    {
        get => (ICommand)GetValue(TapCommandProperty);
        set => SetValue(TapCommandProperty, value);
    }

    public Syncfusion.Maui.DataSource.DataSource DataSource
    {
        get => dataSource;
        set
        {
            if (dataSource != null)
            {
                dataSource.Changed -= OnDataSourceChanged;
            }
            dataSource = value ?? new Syncfusion.Maui.DataSource.DataSource();
            dataSource.Changed += OnDataSourceChanged;
            RefreshView();
        }
    }

    public Thickness ItemSpacing { get; set; }

    public AutoFitMode AutoFitMode { get; set; }

    public bool IsScrollingEnabled { get; set; } = true;

    public bool IsStickyGroupHeader { get; set; }

    public ScrollBarVisibility ScrollBarVisibility { get; set; }

    public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;

    public GridLayout ItemsLayout { get; set; }

    /// <summary>
    /// Lays the rows out again from the items, the groups and the filter. The row of an item
    /// (and the header of a group) shown before is reused, so its view is made only once.
    /// </summary>
    public void RefreshView()
    {
        ResetSwipeOffset();
        rows.Clear();
        var previousRows = itemRows;
        var previousHeaders = groupHeaders;
        itemRows = new(ReferenceEqualityComparer.Instance);
        groupHeaders = new();
        if (ItemsSource == null || ItemTemplate == null)
        {
            return;
        }

        foreach (var entry in dataSource.Arrange(ItemsSource))
        {
            if (entry is not Syncfusion.Maui.DataSource.GroupResult group)
            {
                if (!previousRows.Remove(entry, out var row))
                {
                    row = CreateRow(entry);
                }
                itemRows.TryAdd(entry, row);
                rows.Add(row);
            }
            else if (GroupHeaderTemplate != null)
            {
                if (!previousHeaders.Remove(group, out var header))
                {
                    header = CreateView(GroupHeaderTemplate, group);
                }
                groupHeaders.TryAdd(group, header);
                rows.Add(header);
            }
        }
    }

    /// <summary>
    /// Takes the swipe template out of the swiped row.
    /// </summary>
    private void ResetSwipeOffset()
    {
        (swipeView?.Parent as Layout)?.Remove(swipeView);
        swipeView = null;
    }

    public void ResetSwipeItem(bool animate = false) => ResetSwipeOffset();

    private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var listView = (SfListView)bindable;
        if (oldValue is INotifyCollectionChanged oldItems)
        {
            oldItems.CollectionChanged -= listView.OnItemsChanged;
        }
        if (newValue is INotifyCollectionChanged newItems)
        {
            newItems.CollectionChanged += listView.OnItemsChanged;
        }
        listView.RefreshView();
    }

    private static void OnLayoutChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var listView = (SfListView)bindable;
        listView.itemRows.Clear();
        listView.groupHeaders.Clear();
        listView.RefreshView();
    }

    private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => RefreshView();

    private void OnDataSourceChanged(object sender, EventArgs e) => RefreshView();

    private static View CreateView(DataTemplate template, object item)
    {
        var content = template.CreateContent();
        var view = content as View ?? ((ViewCell)content).View;
        view.BindingContext = item;
        return view;
    }

    private View CreateRow(object item)
    {
        var row = new Grid { Margin = ItemSpacing };
        row.Add(CreateView(ItemTemplate, item));
        row.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => OnRowTapped(item)) });
        if (AllowSwiping)
        {
            var swipe = new SwipeGestureRecognizer { Direction = SwipeDirection.Left | SwipeDirection.Right };
            swipe.Swiped += (sender, e) => OnRowSwiped(row, item, e.Direction);
            row.GestureRecognizers.Add(swipe);
        }
        return row;
    }

    private void OnRowTapped(object item)
    {
        var args = new ItemTappedEventArgs(ItemType.Record, item);
        ItemTapped?.Invoke(this, args);
        if (TapCommand?.CanExecute(args) == true)
        {
            TapCommand.Execute(args);
        }
    }

    private void OnRowSwiped(Grid row, object item, SwipeDirection direction)
    {
        var offset = direction == SwipeDirection.Left ? -SwipeThreshold : SwipeThreshold;
        var starting = new SwipeStartingEventArgs(item);
        SwipeStarting?.Invoke(this, starting);
        if (starting.Cancel)
        {
            return;
        }

        ResetSwipeOffset();
        if (offset < 0 && EndSwipeTemplate != null)
        {
            swipeView = CreateView(EndSwipeTemplate, item);
            row.Add(swipeView);
        }
        SwipeEnded?.Invoke(this, new SwipeEndedEventArgs(item, offset));
    }
}
