// The stand-in phone's display: the shown page written as text, each element with a number that
// the commands use to touch it.
using System.Reflection;
using System.Text;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Popup;

namespace PhoneHost;

/// <summary>One numbered element of a screen and what a user can do with it.</summary>
internal sealed class Item
{
    public Action Tap;
    public Action<string> Type;
    public Action<string> Pick;
    public Action Toggle;
    public Action<SwipeDirection> Swipe;
}

/// <summary>The screen being drawn: a page, the flyout or a dialog as lines, its elements numbered.</summary>
internal sealed class Display
{
    private static readonly MethodInfo SendTapped = typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!;
    private static readonly MethodInfo GetContext = typeof(BindableObject).GetMethod("GetContext", BindingFlags.Instance | BindingFlags.NonPublic)!;

    private readonly StringBuilder _text = new();
    public readonly List<Item> Items = new();

    public string Text => _text.ToString();

    public void Line(string line) => _text.AppendLine(line);

    public void Add(string line, Item item = null)
    {
        Items.Add(item ?? new Item());
        _text.AppendLine($"{Items.Count,3}. {line}");
    }

    /// <summary>Writes each visible element under <paramref name="element"/>.</summary>
    public void Walk(Element element, bool inTappable = false)
    {
        if (element is VisualElement { IsVisible: false })
            return;
        var disabled = element is VisualElement { IsEnabled: false } ? " (disabled)" : "";
        if (element is SfPopup popup)
            Line($"   popup \"{popup.HeaderTitle}\":");
        switch (element)
        {
            case Button button:
                Add($"button {Name(button, button.Text, Button.CommandProperty, "Clicked")}{disabled}", new Item { Tap = () => { if (button.IsEnabled) button.SendClicked(); } });
                return;
            case ImageButton button:
                Add($"button {Name(button, null, ImageButton.CommandProperty, "Clicked")}{disabled}", new Item { Tap = () => { if (button.IsEnabled) button.SendClicked(); Tap(button, button); } });
                return;
            case InputView input:
                var field = Path(input, InputView.TextProperty) ?? input.Placeholder;
                var shown = input is Entry { IsPassword: true } && !string.IsNullOrEmpty(input.Text) ? new string('*', input.Text.Length) : input.Text;
                Add($"{(input is Editor ? "editor" : "entry")} {field}: \"{shown}\"{disabled}", new Item { Type = text => { if (input.IsEnabled) input.Text = text; } });
                return;
            case global::PINView.Maui.PINView pin:
                Add($"pin {Path(pin, global::PINView.Maui.PINView.PINValueProperty)}: \"{new string('*', pin.PINValue?.Length ?? 0)}\"", new Item { Type = text => pin.PINValue = text });
                return;
            case Picker picker:
                Add($"picker {Path(picker, Picker.SelectedIndexProperty) ?? Path(picker, Picker.SelectedItemProperty) ?? picker.Title}: [{string.Join(" | ", picker.Items)}] = {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "none")}",
                    new Item { Pick = choice => picker.SelectedIndex = Choose(picker.Items, choice) });
                return;
            case DatePicker picker:
                Add($"date {Path(picker, DatePicker.DateProperty)}: {picker.Date:yyyy-MM-dd}", new Item { Pick = choice => picker.Date = DateTime.Parse(choice) });
                return;
            case TimePicker picker:
                Add($"time {Path(picker, TimePicker.TimeProperty)}: {picker.Time}", new Item { Pick = choice => picker.Time = TimeSpan.Parse(choice) });
                return;
            case CarouselView carousel:
                var items = carousel.ItemsSource?.Cast<object>().ToList() ?? new();
                var texts = items.Select(item => ItemText(carousel, item)).ToList();
                var current = items.IndexOf(carousel.CurrentItem);
                Add($"carousel {Path(carousel, ItemsView.ItemsSourceProperty)}: [{string.Join(" | ", texts)}] = {(current >= 0 ? texts[current] : "none")}",
                    new Item { Pick = choice => carousel.CurrentItem = items[Choose(texts, choice)] });
                return;
            case Switch toggle:
                Add($"switch {Path(toggle, Switch.IsToggledProperty)}: {(toggle.IsToggled ? "on" : "off")}{disabled}", new Item { Toggle = () => toggle.IsToggled = !toggle.IsToggled });
                return;
            case CheckBox box:
                Add($"checkbox {Path(box, CheckBox.IsCheckedProperty)}: {(box.IsChecked ? "on" : "off")}{disabled}", new Item { Toggle = () => box.IsChecked = !box.IsChecked, Tap = () => box.IsChecked = !box.IsChecked });
                return;
            case WebView web:
                Add("web " + web.Source switch
                {
                    UrlWebViewSource url => url.Url,
                    HtmlWebViewSource html => $"html: {Shorten(html.Html)}",
                    _ => "(empty)"
                });
                return;
        }
        if (!inTappable && element is View view && Tappable(view) && !CoveredByTappable(view))
        {
            var text = string.Join(" ", Texts(view));
            var swipes = view.GestureRecognizers.OfType<SwipeGestureRecognizer>().ToList();
            Add($"tap {(text.Length > 0 ? $"\"{text}\"" : Name(view, null, null, null))}{disabled}{(swipes.Count > 0 ? " (swipes)" : "")}",
                new Item { Tap = () => Tap(view, view), Swipe = swipes.Count > 0 ? direction => swipes.ForEach(swipe => swipe.SendSwiped(view, direction)) : null });
            inTappable = true;
        }
        else if (element is Label label)
            Label(label, inTappable);
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            Walk(child, inTappable);
    }

    private static bool Tappable(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();

    /// <summary>A view whose only child takes taps itself is covered by it: a finger lands on the child.</summary>
    private static bool CoveredByTappable(View view) =>
        ((IVisualTreeElement)view).GetVisualChildren() is [View { IsVisible: true } child] && Tappable(child);

    private void Label(Label label, bool inTappable)
    {
        if (label.FormattedText is { } formatted)
        {
            if (!inTappable && formatted.Spans.Any(span => span.GestureRecognizers.Count > 0))
            {
                foreach (var span in formatted.Spans)
                    if (span.GestureRecognizers.Count > 0)
                        Add($"tap \"{span.Text}\"", new Item { Tap = () => Tap(span, label) });
                    else if (!string.IsNullOrWhiteSpace(span.Text))
                        Add($"\"{span.Text}\"");
                return;
            }
        }
        if (!inTappable && !string.IsNullOrWhiteSpace(LabelText(label)))
            Add($"\"{LabelText(label)}\"");
    }

    /// <summary>The texts an item of <paramref name="items"/> shows through its template.</summary>
    private static string ItemText(ItemsView items, object item)
    {
        var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
        if (template?.CreateContent() is not View view)
            return item?.ToString();
        view.BindingContext = item;
        return string.Join(" ", Texts(view));
    }

    /// <summary>Taps <paramref name="target"/>'s tap recognizers, as a finger on <paramref name="view"/> would.</summary>
    private static void Tap(IGestureRecognizers target, View view)
    {
        if (!view.IsEnabled)
            return;
        foreach (var tap in target.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
            SendTapped.Invoke(tap, new object[] { view, null });
    }

    private static string LabelText(Label label) => label.FormattedText?.ToString() ?? label.Text;

    /// <summary>The texts shown inside a view, for naming a tappable one.</summary>
    private static IEnumerable<string> Texts(Element element)
    {
        if (element is VisualElement { IsVisible: false })
            yield break;
        if (element is Label label && !string.IsNullOrWhiteSpace(LabelText(label)))
            yield return LabelText(label);
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
            foreach (var text in Texts(child))
                yield return text;
    }

    /// <summary>
    /// Names an actionable element: its text, else the bound command's path, else its handlers'
    /// or tap recognizers' names.
    /// </summary>
    public static string Name(BindableObject element, string text, BindableProperty command, string clicked)
    {
        if (!string.IsNullOrWhiteSpace(text))
            return $"\"{text}\"";
        var path = command == null ? null : Path(element, command);
        if (path != null)
            return path;
        var handlers = clicked == null ? "" : Handlers(element, clicked);
        if (handlers.Length > 0)
            return handlers;
        if (element is IGestureRecognizers view)
            foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
            {
                path = Path(tap, TapGestureRecognizer.CommandProperty) ?? Handlers(tap, nameof(TapGestureRecognizer.Tapped));
                if (path.Length > 0)
                    return path;
            }
        return element.GetType().Name;
    }

    /// <summary>The path of the binding set on <paramref name="property"/>, if any.</summary>
    public static string Path(BindableObject element, BindableProperty property)
    {
        var context = GetContext.Invoke(element, new object[] { property });
        var bindings = context?.GetType().GetField("Bindings")!.GetValue(context);
        return (bindings?.GetType().GetMethod("GetValue", Type.EmptyTypes)!.Invoke(bindings, null) as Binding)?.Path;
    }

    /// <summary>The names of the methods handling event <paramref name="name"/>.</summary>
    private static string Handlers(object element, string name)
    {
        for (var type = element.GetType(); type != null; type = type.BaseType)
            if (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(element) is Delegate handlers)
                return string.Join(", ", handlers.GetInvocationList().Select(handler => handler.Method.Name));
        return "";
    }

    /// <summary>The index of <paramref name="choice"/> among <paramref name="items"/>, by text or else by number from 1.</summary>
    public static int Choose(IList<string> items, string choice)
    {
        var index = items.ToList().FindIndex(item => string.Equals(item, choice, StringComparison.OrdinalIgnoreCase));
        if (index < 0 && int.TryParse(choice, out var number) && number >= 1 && number <= items.Count)
            index = number - 1;
        return index >= 0 ? index : throw new ArgumentException($"no item \"{choice}\"");
    }

    private static string Shorten(string text)
    {
        text = string.Join(" ", (text ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
        return text.Length > 80 ? text[..80] + "..." : text;
    }
}
