// A stand-in for the phone, not part of the app. No phone, Android or MAUI platform layer runs on
// this machine, so this console program does the host's part for the app in src/ and no more: it
// gives the app its data folder and a phone without a camera, runs it on one UI thread, shows its
// dialogs and its page as text, taps what each input line names and ends when the app quits. It
// draws nothing.
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;

namespace Predalnik;

public static class Program
{
    public static void Main(string[] args)
    {
        new Phone(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory()).Run(Console.In, Console.Out);
    }
}

/// <summary>
/// The phone's UI thread: the thread that calls Run. Work posted to it runs there in order, and a
/// line is read only when nothing is queued and every async void method of the app has finished
/// or waits for an open dialog.
/// </summary>
public class Phone : SynchronizationContext
{
    readonly string dataFolder;
    readonly Queue<(SendOrPostCallback Callback, object State)> queued = new();
    readonly Queue<(string Text, Action<string> Answer)> dialogs = new();
    readonly AutoResetEvent changed = new(false);
    int running;
    bool closed;
    TextWriter output;

    public Phone(string dataFolder)
    {
        this.dataFolder = Path.GetFullPath(dataFolder);
    }

    public void Run(TextReader input, TextWriter output)
    {
        this.output = output;
        var previous = Current;
        SetSynchronizationContext(this);
        try
        {
            Directory.CreateDirectory(dataFolder);
            typeof(FileSystem).GetMethod("SetCurrent", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, [new PhoneFiles(dataFolder)]);
            typeof(MediaPicker).GetMethod("SetDefault", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, [new NoCamera()]);
            var services = new ServiceCollection()
                .AddKeyedSingleton("Microsoft.Maui.Controls.DisplayAlert", (Func<Page, AlertArguments, Task<bool>>)Alert)
                .AddKeyedSingleton("Microsoft.Maui.Controls.DisplayPrompt", (Func<Page, PromptArguments, Task<string>>)Prompt)
                .BuildServiceProvider();
            var context = new MauiContext(services);

            var application = MauiProgram.CreateMauiApp().Services.GetRequiredService<IApplication>();
            application.Handler = new Host(context, () => closed = true);
            var window = (Window)application.CreateWindow(null);
            window.Handler = new Host(context, null);
            window.Page.Handler = new Host(context, null);
            foreach (var scroll in Visible(window.Page).OfType<ScrollView>())
                scroll.ScrollToRequested += (sender, e) => ((ScrollView)sender).SendScrollFinished();

            while (true)
            {
                RunUntilIdle();
                if (closed)
                {
                    output.WriteLine("(the app has closed)");
                    return;
                }
                if (dialogs.Count > 0)
                    output.WriteLine(dialogs.Peek().Text);
                else
                    PrintPage(window.Page);
                var line = input.ReadLine();
                if (line == null)
                    return;
                if (dialogs.Count > 0)
                    dialogs.Dequeue().Answer(line);
                else
                    Tap(window.Page, line);
            }
        }
        finally
        {
            SetSynchronizationContext(previous);
        }
    }

    void RunUntilIdle()
    {
        while (!closed)
        {
            (SendOrPostCallback Callback, object State) next;
            lock (queued)
                queued.TryDequeue(out next);
            if (next.Callback != null)
                next.Callback(next.State);
            else if (Volatile.Read(ref running) <= dialogs.Count)
                return;
            else
                changed.WaitOne();
        }
    }

    void PrintPage(Page page)
    {
        output.WriteLine("----");
        int pictures = 0, boxes = 0;
        foreach (var element in Visible(page))
        {
            switch (element)
            {
                case Label label:
                    output.WriteLine(label.Text);
                    break;
                case Button button:
                    output.WriteLine($"[{button.Text}]" + (button.IsEnabled ? "" : " (disabled)"));
                    break;
                case ImageButton:
                    output.WriteLine($"slika {++pictures}");
                    break;
                case CheckBox box:
                    output.WriteLine($"kljukica {++boxes} " + (box.IsChecked ? "[x]" : "[ ]"));
                    break;
            }
        }
    }

    void Tap(Page page, string line)
    {
        var visible = Visible(page).ToList();
        var pictures = visible.OfType<ImageButton>().ToList();
        var boxes = visible.OfType<CheckBox>().ToList();
        if (visible.OfType<Button>().FirstOrDefault(b => b.Text == line && b.IsEnabled) is Button button)
            button.SendClicked();
        else if (Number(line, "slika ", pictures.Count) is int picture)
            pictures[picture].SendClicked();
        else if (Number(line, "kljukica ", boxes.Count) is int box)
        {
            if (boxes[box].IsEnabled)
                boxes[box].IsChecked = !boxes[box].IsChecked;
        }
        else
            output.WriteLine($"(nothing to tap: {line})");
    }

    static int? Number(string line, string name, int count)
    {
        return line.StartsWith(name) && int.TryParse(line[name.Length..], out var n) && n >= 1 && n <= count ? n - 1 : null;
    }

    static IEnumerable<Element> Visible(Element element)
    {
        if (element is VisualElement { IsVisible: false })
            yield break;
        yield return element;
        foreach (Element child in ((IVisualTreeElement)element).GetVisualChildren())
            foreach (var shown in Visible(child))
                yield return shown;
    }

    Task<bool> Alert(Page page, AlertArguments alert)
    {
        var answer = new TaskCompletionSource<bool>();
        var buttons = alert.Accept == null ? $"[{alert.Cancel}]" : $"[{alert.Accept}] [{alert.Cancel}]";
        dialogs.Enqueue(($"== {alert.Title}\n{alert.Message}\n{buttons}", line => answer.SetResult(line == alert.Accept)));
        return answer.Task;
    }

    /// <summary>
    /// The line is what is typed into the field; a phone's numeric field takes only digits, '-'
    /// and '.', and no field takes more than its maximum length.
    /// </summary>
    Task<string> Prompt(Page page, PromptArguments prompt)
    {
        var answer = new TaskCompletionSource<string>();
        dialogs.Enqueue(($"== {prompt.Title}\n{prompt.Message}\nfield: {prompt.InitialValue}  [{prompt.Accept}] [{prompt.Cancel}]", line =>
        {
            if (line == prompt.Cancel)
                line = null;
            else if (prompt.Keyboard == Keyboard.Numeric)
                line = string.Concat(line.Where(c => char.IsAsciiDigit(c) || c == '-' || c == '.'));
            if (prompt.MaxLength >= 0 && line?.Length > prompt.MaxLength)
                line = line[..prompt.MaxLength];
            answer.SetResult(line);
        }));
        return answer.Task;
    }

    public override void Post(SendOrPostCallback callback, object state)
    {
        lock (queued)
            queued.Enqueue((callback, state));
        changed.Set();
    }

    public override void OperationStarted() => Interlocked.Increment(ref running);

    public override void OperationCompleted()
    {
        Interlocked.Decrement(ref running);
        changed.Set();
    }

    /// <summary>
    /// The handler of the application, its window and its page. It carries the MauiContext that
    /// the page's dialogs reach, and ends the program when the app quits.
    /// </summary>
    class Host(IMauiContext context, Action terminate) : IViewHandler
    {
        IElement element;
        public IMauiContext MauiContext => context;
        public object PlatformView => null;
        public IElement VirtualView => element;
        IView IViewHandler.VirtualView => element as IView;
        public bool HasContainer { get; set; }
        public object ContainerView => null;
        public void SetMauiContext(IMauiContext mauiContext) { }
        public void SetVirtualView(IElement view) => element = view;
        public void UpdateValue(string property) { }
        public void DisconnectHandler() { }
        public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
        public void PlatformArrange(Rect frame) { }

        public void Invoke(string command, object args)
        {
            if (command == "Terminate")
                terminate();
        }
    }

    class PhoneFiles(string folder) : IFileSystem
    {
        public string AppDataDirectory => folder;
        public string CacheDirectory => throw new NotSupportedException();
        public Task<Stream> OpenAppPackageFileAsync(string filename) => throw new NotSupportedException();
        public Task<bool> AppPackageFileExistsAsync(string filename) => throw new NotSupportedException();
    }

    /// <summary>
    /// This phone has no camera: MAUI's portable build cannot open a captured FileResult.
    /// </summary>
    class NoCamera : IMediaPicker
    {
        public bool IsCaptureSupported => false;
        public Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => throw new NotSupportedException();
        public Task<FileResult> CaptureVideoAsync(MediaPickerOptions options = null) => throw new NotSupportedException();
        public Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => throw new NotSupportedException();
        public Task<List<FileResult>> PickPhotosAsync(MediaPickerOptions options = null) => throw new NotSupportedException();
        public Task<FileResult> PickVideoAsync(MediaPickerOptions options = null) => throw new NotSupportedException();
        public Task<List<FileResult>> PickVideosAsync(MediaPickerOptions options = null) => throw new NotSupportedException();
    }
}
