/*
 * Tests the SfStepProgressBar control on its own, outside the app. Each test builds a loaded bar
 * with a given number of items, changes the active step, the progress value or the step settings,
 * and then collects the StepView children from the visual tree to check their status, fill or
 * colours.
 */
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Graphics;
using StepProgressBarExample;
using Syncfusion.Maui.ProgressBar;
using Xunit;

namespace Jalleria.Tests;

public class StepProgressBarTests
{
    /// <summary>
    /// A negative index leaves every step NotStarted, and an index past the end acts as the last
    /// step: 7 with three steps gives Completed Completed InProgress.
    /// </summary>
    [Theory]
    [InlineData(-1, "NotStarted NotStarted NotStarted")]
    [InlineData(0, "InProgress NotStarted NotStarted")]
    [InlineData(1, "Completed InProgress NotStarted")]
    [InlineData(2, "Completed Completed InProgress")]
    [InlineData(7, "Completed Completed InProgress")]
    [InlineData(-4, "NotStarted NotStarted NotStarted")]
    public void StepsBeforeTheActiveStepAreCompletedAndAfterItNotStarted(int activeStepIndex, string statuses)
    {
        SfStepProgressBar stepProgressBar = CreateLoadedStepProgressBar(3);

        stepProgressBar.ActiveStepIndex = activeStepIndex;

        Assert.Equal(statuses, string.Join(" ", StepViews(stepProgressBar).Select(stepView => stepView.Status)));
    }

    /// <summary>
    /// With step 2 of four active, step 0 is full, step 1 carries the bar into the active step with
    /// the value held within 0 to 100 (250 becomes 100, -10 becomes 0), and the later steps stay at
    /// 0.
    /// </summary>
    [Theory]
    [InlineData(40, 40)]
    [InlineData(250, 100)]
    [InlineData(-10, 0)]
    public void BarIntoTheActiveStepFillsToTheProgressValueWithin0To100(double activeStepProgressValue, double progressValue)
    {
        SfStepProgressBar stepProgressBar = CreateLoadedStepProgressBar(4);
        stepProgressBar.ActiveStepIndex = 2;

        stepProgressBar.ActiveStepProgressValue = activeStepProgressValue;

        Assert.Equal(new[] { 100d, progressValue, 0d, 0d }, StepViews(stepProgressBar).Select(stepView => stepView.ProgressValue));
    }

    [Fact]
    public void SettingsChangeRestylesTheStepsOfThatStatusOnly()
    {
        SfStepProgressBar stepProgressBar = CreateLoadedStepProgressBar(3);
        stepProgressBar.ActiveStepIndex = 1;
        // The views are collected before the settings change, so the asserts show that the
        // existing views are restyled.
        List<StepView> stepViews = StepViews(stepProgressBar);

        stepProgressBar.CompletedStepSettings.Stroke = Colors.Red;
        stepProgressBar.CompletedStepSettings.TextStyle.TextColor = Colors.Orange;
        // Replacing the whole settings object must restyle the views as well as editing its
        // properties.
        stepProgressBar.InProgressStepSettings = new StepSettings { Stroke = Colors.Blue, TextStyle = new StepTextStyle { TextColor = Colors.Green } };

        Assert.Equal(new[] { Colors.Red, Colors.Blue, stepProgressBar.NotStartedStepSettings.Stroke }, stepViews.Select(MarkerStroke));
        Assert.Equal(new[] { Colors.Orange, Colors.Green, stepProgressBar.NotStartedStepSettings.TextStyle.TextColor }, stepViews.Select(stepView => stepView.PrimaryLabel.TextColor));
    }

    /// <summary>
    /// A control with the given number of steps, loaded in a window under the stand-in dispatcher.
    /// </summary>
    private static SfStepProgressBar CreateLoadedStepProgressBar(int stepCount)
    {
        // The dispatcher is set before the control is created.
        DispatcherProvider.SetCurrent(new StandInDispatcher());
        SfStepProgressBar stepProgressBar = new SfStepProgressBar
        {
            ItemsSource = new ObservableCollection<StepProgressBarItem>(Enumerable.Range(1, stepCount).Select(number => new StepProgressBarItem { PrimaryText = $"Step {number}" })),
        };
        // The page and Window load the control so that it builds its step views; the Window itself
        // is not kept.
        _ = new Window(new ContentPage { Content = stepProgressBar });
        return stepProgressBar;
    }

    private static List<StepView> StepViews(SfStepProgressBar stepProgressBar)
    {
        return stepProgressBar.GetVisualTreeDescendants().OfType<StepView>().ToList();
    }

    private static Color MarkerStroke(StepView stepView)
    {
        // The marker colour is read from the brush of the step's single Border.
        return ((SolidColorBrush)stepView.Children.OfType<Border>().Single().Stroke).Color;
    }
}
