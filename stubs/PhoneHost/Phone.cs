// Stand-in for the phone that runs the app: MAUI's platform layer (application, window and page
// handlers, dialogs), the screen and a user's fingers, and the network the app reaches.
using Jalleria;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;
using Servers;

namespace PhoneHost;

/// <summary>
/// A phone running the app. Commands (<see cref="Run"/>) act as a user would; each returns the
/// screen that follows. One phone at a time: MAUI keeps its application in static state.
/// </summary>
public sealed class Phone : IDisposable
{
    /// <summary>How long the app must stay quiet before a command counts as done.</summary>
    private static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(200);
    private static readonly TimeSpan Limit = TimeSpan.FromSeconds(30);

    private readonly Settings _settings;
    private readonly UiThread _ui = new();
    private readonly List<string> _shown = new();
    private readonly List<Dialog> _dialogs = new();
    private readonly bool _ownsDataFolder;
    private StandInServer _server;
    private Uri _serverAddress;
    private MauiApp _mauiApp;
    private Window _window;
    private Display _screen = new();
    private string _photo;

    private Phone(Settings settings, bool ownsDataFolder)
    {
        _settings = settings;
        _ownsDataFolder = ownsDataFolder;
        _ui.Error += error =>
        {
            Show($"error: {error.GetType().Name}: {error.Message}");
            Console.Error.WriteLine(error);
        };
        DispatcherProvider.SetCurrent(_ui);
        if (string.IsNullOrWhiteSpace(settings.Server))
        {
            _server = StandInServer.Start();
            _serverAddress = _server.BaseAddress;
        }
        else
            _serverAddress = new Uri(settings.Server);
        Boot();
        Refresh();
    }

    /// <summary>Starts the app on a phone with <paramref name="settings"/> (by default, from the environment).</summary>
    public static Phone Start(Settings settings = null) => new(settings ?? Settings.FromEnvironment(), false);

    /// <summary>
    /// Starts the app on a new phone: an empty data folder (deleted on dispose) and the stand-in
    /// server in this process.
    /// </summary>
    public static Phone StartNew() =>
        new(new Settings { DataFolder = Directory.CreateTempSubdirectory("jalleria-phone-").FullName }, true);

    /// <summary>The last screen, as text.</summary>
    public string Screen { get; private set; }

    /// <summary>The app's services.</summary>
    public IServiceProvider Services => _mauiApp.Services;

    /// <summary>The stand-in server this phone started (its state: <c>Server.Store</c>), or null when it uses JALLERIA_SERVER.</summary>
    public StandInServer Server => _server;

    /// <summary>Where the app's HTTP requests go.</summary>
    public Uri ServerAddress => _serverAddress;

    /// <summary>The data folder that keeps storage and files.</summary>
    public string DataFolder => _settings.DataFolder;

    /// <summary>Runs one command (the list is in <see cref="Help"/>) and returns the screen after it.</summary>
    public string Run(string command)
    {
        var parts = command.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (parts.Length > 0)
                Do(parts[0].ToLowerInvariant(), parts.Length > 1 ? parts[1] : null, parts.Length > 2 ? parts[2] : null, command.Trim());
        }
        catch (Exception error)
        {
            Show("error: " + (error.InnerException ?? error).Message);
        }
        return Refresh();
    }

    /// <summary>Runs <paramref name="action"/> on the UI thread, waits for the app to settle and returns its result.</summary>
    public T Invoke<T>(Func<T> action)
    {
        var result = _ui.Invoke(action);
        _ui.WaitIdle(Quiet, Limit);
        return result;
    }

    /// <summary>Closes the app and starts it again; storage and the server keep their data. Returns the first screen.</summary>
    public string Restart()
    {
        Reboot();
        return Refresh();
    }

    private void Reboot()
    {
        _ui.Invoke(Close);
        Boot();
    }

    public const string Help = """
        commands:
          tap N            tap element N (a button, a tappable view, a list item, a tab, a menu entry, a dialog button)
          type N TEXT      type TEXT into entry N (replacing its text)
          pick N ITEM      choose ITEM (its text or number) in picker N
          toggle N         flip switch or check box N
          swipe N left|right  swipe list item N to that side
          back             the back button
          go ROUTE         navigate the shell to ROUTE
          menu [N]         open the side menu [and choose its entry N]
          accept | cancel  answer the open dialog
          push K=V ...     click a push notification carrying these data
          finger ok|fail   the finger on the fingerprint sensor matches or not
          photo FILE       the camera and gallery hand over FILE
          restart          close the app and start it again
          quit             close the app
        """;

    private void Do(string verb, string first, string rest, string line)
    {
        switch (verb)
        {
            case "tap":
                var tap = _ui.Invoke(() => Find(first).Tap) ?? throw new ArgumentException($"{first} can't be tapped");
                _ui.Invoke(tap);
                break;
            case "type":
                var type = _ui.Invoke(() => Find(first).Type) ?? throw new ArgumentException($"{first} is not an entry");
                _ui.Invoke(() => type(rest ?? ""));
                break;
            case "pick":
                var pick = _ui.Invoke(() => Find(first).Pick) ?? throw new ArgumentException($"{first} is not a picker");
                _ui.Invoke(() => pick(rest ?? ""));
                break;
            case "toggle":
                var toggle = _ui.Invoke(() => Find(first).Toggle) ?? throw new ArgumentException($"{first} can't be toggled");
                _ui.Invoke(toggle);
                break;
            case "swipe":
                var swipe = _ui.Invoke(() => Find(first).Swipe) ?? throw new ArgumentException($"{first} can't be swiped");
                _ui.Invoke(() => swipe(Enum.Parse<SwipeDirection>(rest ?? "", ignoreCase: true)));
                break;
            case "back": _ui.Invoke(Back); break;
            case "go": _ui.Invoke(() => Watch(Shell.Current.GoToAsync(first))); break;
            case "menu":
                _ui.Invoke(OpenMenu);
                if (first != null)
                {
                    _ui.WaitIdle(Quiet, Limit);
                    _ui.Invoke(Draw);
                    goto case "tap";
                }
                break;
            case "accept": _ui.Invoke(() => Answer(true)); break;
            case "cancel": _ui.Invoke(() => Answer(false)); break;
            case "push":
                var data = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(pair => pair.Split('=', 2))
                    .Select(pair => new KeyValuePair<string, object>(pair[0], pair.Length > 1 ? pair[1] : "")).ToList();
                _ui.Invoke(() => StandIns.Push(data));
                break;
            case "finger": _ui.Invoke(() => StandIns.Finger(first == "ok")); break;
            case "photo":
                _photo = File.Exists(first) ? Path.GetFullPath(first) : throw new ArgumentException($"no file {first}");
                Show("photo: " + _photo);
                break;
            case "restart": Reboot(); break;
            case "help": Show(Help); break;
            default: throw new ArgumentException($"unknown command {verb} (help lists them)");
        }
    }

    private Item Find(string number) =>
        int.TryParse(number, out var n) && n >= 1 && n <= _screen.Items.Count ? _screen.Items[n - 1] : throw new ArgumentException($"no element {number}");

    /// <summary>Builds the app as the platform does and shows its first page.</summary>
    private void Boot() => _ui.Invoke(() =>
    {
        Essentials.Install(_settings, typeof(MauiProgram), Show, () => _photo, _ui);
        StandIns.Connect(Show);
        _mauiApp = MauiProgram.CreateMauiApp();
        ServerRedirect.Install(_mauiApp.Services, _serverAddress, _ui);
        var context = new MauiContext(new PhoneServices(_mauiApp.Services, this));
        var app = _mauiApp.Services.GetRequiredService<IApplication>();
        new PhoneElementHandler().Attach(app, context);
        _window = (Window)app.CreateWindow(new ActivationState(context));
        new PhoneElementHandler().Attach(_window, context);
        // A new main page gets its handler at once, so the window's dialogs reach it.
        _window.PropertyChanged += (sender, e) =>
        {
            if (e.PropertyName == nameof(Window.Page))
                AttachPages();
        };
        _ui.AfterEach = AttachPages;
        ((IWindow)_window).Created();
        ((IWindow)_window).Activated();
        AttachPages();
    });

    private void Close()
    {
        _ui.AfterEach = null;
        foreach (var dialog in _dialogs)
            dialog.Answer.TrySetCanceled();
        _dialogs.Clear();
        ((IWindow)_window).Deactivated();
        ((IWindow)_window).Stopped();
        ((IWindow)_window).Destroying();
        _mauiApp.Dispose();
        StandIns.Disconnect();
        // A process that ends forgets the language the app switched its string tables to.
        typeof(MauiProgram).Assembly.GetType("Jalleria.Resources.AppResources")!
            .GetField("resourceMan", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)!.SetValue(null, null);
    }

    /// <summary>
    /// Shows what the app made current, as the platform does: builds the shell's current
    /// content, and gives each shown page a handler, so it counts as on screen (dialogs need that).
    /// </summary>
    private void AttachPages()
    {
        Attach(_window.Page);
        if (_window.Page is Shell { CurrentItem.CurrentItem.CurrentItem: IShellContentController { Page: null } content })
            content.GetOrCreateContent();
        Attach(CurrentPage());
        foreach (var modal in _window.Navigation.ModalStack)
            Attach(modal);
        // A carousel that gets items shows the first one as its current item until a swipe.
        foreach (var carousel in CurrentPage()?.GetVisualTreeDescendants().OfType<CarouselView>() ?? [])
            if (carousel.CurrentItem == null && carousel.ItemsSource?.Cast<object>().FirstOrDefault() is { } first)
                carousel.CurrentItem = first;
    }

    private void Attach(Page page)
    {
        if (page != null && page.Handler == null)
            new PhonePageHandler().Attach(page, _window.Handler!.MauiContext!);
    }

    private Page CurrentPage()
    {
        var page = _window.Navigation.ModalStack.LastOrDefault() ?? _window.Page;
        return page switch
        {
            Shell shell => shell.CurrentPage,
            NavigationPage navigation => navigation.CurrentPage,
            _ => page
        };
    }

    private void Back()
    {
        if (Shell.Current is { FlyoutIsPresented: true } shell)
        {
            shell.FlyoutIsPresented = false;
            return;
        }
        var modal = _window.Navigation.ModalStack.LastOrDefault();
        if (modal != null)
        {
            if (!modal.SendBackButtonPressed())
                Watch(_window.Page!.Navigation.PopModalAsync());
        }
        else if (!_window.Page!.SendBackButtonPressed())
            Show("back: nothing to go back to");
    }

    /// <summary>Waits for the app to settle, then draws the screen and what happened since the last one.</summary>
    private string Refresh()
    {
        _ui.WaitIdle(Quiet, Limit);
        _ui.Invoke(Draw);
        lock (_shown)
        {
            if (_shown.Count > 0)
                _screen.Line("--");
            foreach (var shown in _shown)
                _screen.Line(shown);
            _shown.Clear();
        }
        return Screen = _screen.Text;
    }

    private void Draw()
    {
        AttachPages();
        var screen = _screen = new Display();
        var page = CurrentPage();
        var shell = _window.Page as Shell;
        screen.Line($"== {page?.GetType().Name} \"{page?.Title}\"{(shell != null ? " at " + shell.CurrentState?.Location : "")}");
        foreach (var modal in _window.Navigation.ModalStack)
            screen.Line($"   modal: {modal.GetType().Name} \"{modal.Title}\"");
        _dialogs.RemoveAll(dialog => dialog.Answer.Task.IsCompleted);
        if (_dialogs.Count > 0)
            _dialogs[^1].Draw(screen);
        else if (!StandIns.DrawFingerprint(screen))
        {
            if (shell is { FlyoutIsPresented: true })
                DrawMenu(screen, shell);
            else if (page != null)
            {
                screen.Walk(page);
                if (shell != null && _window.Navigation.ModalStack.Count == 0)
                    DrawTabs(screen, shell);
            }
        }
    }

    /// <summary>The tabs of the shell's current item, when it has more than one; a tap switches to one.</summary>
    private static void DrawTabs(Display screen, Shell shell)
    {
        var item = (IShellItemController)shell.CurrentItem;
        var tabs = item.GetItems();
        if (tabs.Count < 2)
            return;
        foreach (var tab in tabs)
            screen.Add($"tab \"{tab.Title}\"{(tab == shell.CurrentItem.CurrentItem ? " (current)" : "")}", new Item { Tap = () => item.ProposeSection(tab) });
    }

    private static void OpenMenu()
    {
        if (Shell.Current is not { } shell || ((IFlyoutView)shell).FlyoutBehavior == FlyoutBehavior.Disabled)
            throw new ArgumentException("no menu on this page");
        shell.FlyoutIsPresented = true;
    }

    private static void DrawMenu(Display screen, Shell shell)
    {
        screen.Line("   menu:");
        if (shell.FlyoutHeader is Element header)
            screen.Walk(header);
        var controller = (IShellController)shell;
        foreach (var group in controller.GenerateFlyoutGrouping())
            foreach (var entry in group)
            {
                // Menu items come wrapped in a shell item.
                var menuItem = entry as MenuItem ?? entry.GetType().GetProperty(nameof(MenuItem))?.GetValue(entry) as MenuItem;
                var name = menuItem != null
                    ? Display.Name(menuItem, menuItem.Text, MenuItem.CommandProperty, nameof(MenuItem.Clicked))
                    : entry is BaseShellItem { Title: { Length: > 0 } title } ? $"\"{title}\"" : Routing.GetRoute(entry);
                screen.Add("menu " + name, new Item
                {
                    Tap = () =>
                    {
                        controller.OnFlyoutItemSelected(entry);
                        shell.FlyoutIsPresented = false;
                    }
                });
            }
        if (shell.FlyoutFooter is Element footer)
            screen.Walk(footer);
    }

    /// <summary>Adds a line to what the next screen reports (alerts, toasts, opened links, errors).</summary>
    internal void Show(string text)
    {
        lock (_shown)
            _shown.Add(text);
    }

    /// <summary>Reports the failure of a task nobody awaits.</summary>
    private void Watch(Task task) =>
        task.ContinueWith(done => Show("error: " + done.Exception!.GetBaseException().Message), TaskContinuationOptions.OnlyOnFaulted);

    internal Task<bool> Alert(Page page, AlertArguments alert)
    {
        Show($"alert: \"{alert.Title}\" \"{alert.Message}\"");
        var buttons = new[] { alert.Accept, alert.Cancel }.Where(button => button != null).ToList();
        return Open(new Dialog("alert", alert.Title, alert.Message, buttons, alert.Accept, alert.Cancel))
            .ContinueWith(answer => answer.Result != null && answer.Result == alert.Accept, TaskContinuationOptions.ExecuteSynchronously);
    }

    internal Task<string> ActionSheet(Page page, ActionSheetArguments sheet)
    {
        Show($"action sheet: \"{sheet.Title}\"");
        var buttons = sheet.Buttons.Append(sheet.Destruction).Append(sheet.Cancel).Where(button => button != null).ToList();
        return Open(new Dialog("action sheet", sheet.Title, null, buttons, null, sheet.Cancel));
    }

    internal Task<string> Prompt(Page page, PromptArguments prompt)
    {
        Show($"prompt: \"{prompt.Title}\" \"{prompt.Message}\"");
        return Open(new Dialog("prompt", prompt.Title, prompt.Message, new() { prompt.Accept, prompt.Cancel }, prompt.Accept, prompt.Cancel) { Text = prompt.InitialValue ?? "" });
    }

    private Task<string> Open(Dialog dialog)
    {
        _dialogs.Add(dialog);
        return dialog.Answer.Task;
    }

    private void Answer(bool accept)
    {
        var dialog = _dialogs.LastOrDefault(dialog => !dialog.Answer.Task.IsCompleted) ?? throw new ArgumentException("no dialog is open");
        if (accept && dialog.Accept == null && dialog.Buttons.Count > 1)
            throw new ArgumentException("this dialog has no accept button: tap one of its buttons");
        dialog.Choose(accept ? dialog.Accept ?? dialog.Cancel : dialog.Cancel);
    }

    public void Dispose()
    {
        if (_window != null)
            _ui.Invoke(Close);
        _ui.Stop();
        _server?.Dispose();
        if (_ownsDataFolder)
            Directory.Delete(_settings.DataFolder, true);
    }

    /// <summary>An open alert, action sheet or prompt.</summary>
    private sealed class Dialog
    {
        public Dialog(string kind, string title, string message, List<string> buttons, string accept, string cancel)
        {
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons;
            Accept = accept;
            Cancel = cancel;
        }

        public string Kind { get; }
        public string Title { get; }
        public string Message { get; }
        public List<string> Buttons { get; }
        public string Accept { get; }
        public string Cancel { get; }
        public string Text { get; set; }
        /// <summary>Completed on the UI thread by the user's answer, which reaches the app at once, as a dialog button's tap does.</summary>
        public TaskCompletionSource<string> Answer { get; } = new();

        public void Choose(string button) =>
            Answer.TrySetResult(Kind == "prompt" ? (button == Accept ? Text : null) : button);

        public void Draw(Display screen)
        {
            screen.Line($"   {Kind}: \"{Title}\"");
            if (!string.IsNullOrEmpty(Message))
                screen.Line($"   \"{Message}\"");
            if (Kind == "prompt")
                screen.Add($"entry: \"{Text}\"", new Item { Type = text => Text = text });
            foreach (var button in Buttons)
                screen.Add($"button \"{button}\"", new Item { Tap = () => Choose(button) });
        }
    }
}
