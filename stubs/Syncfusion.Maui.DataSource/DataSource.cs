// Stand-in for DataSource and GroupDescriptor of Syncfusion.Maui.DataSource (not served here): the
// grouping and filtering that SfListView applies to its items.
using System.Collections;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Syncfusion.Maui.ListView")]

namespace Syncfusion.Maui.DataSource;

/// <summary>
/// Groups and filters the items of a list. The list shows what <see cref="Arrange"/> yields and
/// shows it again whenever the groups change or <see cref="RefreshFilter"/> is called.
/// </summary>
public class DataSource
{
    public DataSource()
    {
        GroupDescriptors.CollectionChanged += (sender, e) => Changed?.Invoke(this, EventArgs.Empty);
    }

    public ObservableCollection<GroupDescriptor> GroupDescriptors { get; } = new();

    /// <summary>
    /// Items for which this returns false are left out; null keeps every item.
    /// </summary>
    public Predicate<object> Filter { get; set; }

    public void RefreshFilter() => Changed?.Invoke(this, EventArgs.Empty);

    internal event EventHandler Changed;

    /// <summary>
    /// The filtered items in source order; with a group descriptor, each group (in order of first
    /// appearance) is preceded by its <see cref="GroupResult"/>.
    /// </summary>
    internal IEnumerable<object> Arrange(IEnumerable source)
    {
        var items = source.Cast<object>().Where(item => Filter == null || Filter(item));
        if (GroupDescriptors.Count == 0)
        {
            return items;
        }

        return items.GroupBy(GroupDescriptors[0].KeySelector)
            .SelectMany(group => group.Prepend(new GroupResult(group.Key)));
    }
}

/// <summary>
/// Groups the items by the key that <see cref="KeySelector"/> returns for each.
/// </summary>
public class GroupDescriptor
{
    public string PropertyName { get; set; }

    public Func<object, object> KeySelector { get; set; }
}

/// <summary>
/// One group; a group header template binds its <see cref="Key"/>.
/// </summary>
internal sealed record GroupResult(object Key);
