// Builds a step progress bar with four steps, moves its active step and prints after each move
// every step's status and the progress of its bar to the next step.
using System.Collections.ObjectModel;
using Microsoft.Maui.Dispatching;
using Syncfusion.Maui.ProgressBar;
using StepProgressBarExample;

// Set before any control is created, so work the control dispatches, such as the animation an
// ActiveStepIndex change starts, runs at once on this thread and is done before Print reads the
// steps.
DispatcherProvider.SetCurrent(new StandInDispatcher());

SfStepProgressBar stepProgressBar = new SfStepProgressBar
{
    Orientation = StepProgressBarOrientation.Horizontal,
    ItemsSource = new ObservableCollection<StepProgressBarItem>
    {
        new StepProgressBarItem { PrimaryText = "Ordered", SecondaryText = "Mon" },
        new StepProgressBarItem { PrimaryText = "Packed", SecondaryText = "Tue" },
        new StepProgressBarItem { PrimaryText = "Shipped", SecondaryText = "Wed" },
        new StepProgressBarItem { PrimaryText = "Delivered", SecondaryText = "Thu" },
    },
};
stepProgressBar.StepStatusChanged += (sender, e) => Console.WriteLine($"  StepStatusChanged: step {e.Index} is {e.NewStatus}");

// A window loads the control, which then builds its steps.
Move("Loaded (ActiveStepIndex = -1)", () => _ = new Window(new ContentPage { Content = stepProgressBar }));

// Index changes take effect only once the control is loaded, so every move comes after the window
// above.
Move("ActiveStepIndex = 1", () => stepProgressBar.ActiveStepIndex = 1);
Move("ActiveStepIndex = 2", () => stepProgressBar.ActiveStepIndex = 2);
// This value fills the bar of the step before the active one, so with index 2 the bar from Packed
// reads 40.
Move("ActiveStepProgressValue = 40", () => stepProgressBar.ActiveStepProgressValue = 40);
Move("ActiveStepProgressValue = 250 (kept within 0 to 100)", () => stepProgressBar.ActiveStepProgressValue = 250);
Move("ActiveStepIndex = 9 (kept within the steps)", () => stepProgressBar.ActiveStepIndex = 9);
// The old index 9 is clamped to 3 with four steps, and 0 is below it, so a backward move from step
// 3 is recorded.
Move("ActiveStepIndex = 0 (backwards)", () => stepProgressBar.ActiveStepIndex = 0);

void Move(string title, Action move)
{
    Console.WriteLine();
    Console.WriteLine(title);
    move();
    Print();
}

void Print()
{
    List<StepView> stepViews = stepProgressBar.GetVisualTreeDescendants().OfType<StepView>().ToList();
    foreach (StepView stepView in stepViews)
    {
        // The last step has no bar to a next step.
        string bar = stepView == stepViews[^1] ? string.Empty : $"bar to next step {stepView.ProgressValue,3}%";
        // TrimEnd removes the padding left when the bar text is empty.
        Console.WriteLine($"  {stepView.StepProgressBarItem.PrimaryText,-10} {stepView.Status,-11} {bar}".TrimEnd());
    }
}
