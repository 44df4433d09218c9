using System.ComponentModel;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Core;

namespace Jalleria.Behaviours
{
    /// <summary>
    /// Keeps a text input layout's visual state in step with its entry: "Error" while the layout
    /// has an error, else "Focused" while its entry has focus, else "Normal".
    /// </summary>
    public class TextInputLayoutVisualStateBehavior : Behavior<SfTextInputLayout>
    {
        private SfTextInputLayout _layout;
        private View _content;

        protected override void OnAttachedTo(SfTextInputLayout layout)
        {
            base.OnAttachedTo(layout);
            _layout = layout;
            layout.PropertyChanged += OnLayoutPropertyChanged;
            WatchContent(layout.Content);
            UpdateState();
        }

        protected override void OnDetachingFrom(SfTextInputLayout layout)
        {
            layout.PropertyChanged -= OnLayoutPropertyChanged;
            WatchContent(null);
            _layout = null;
            base.OnDetachingFrom(layout);
        }

        private void OnLayoutPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The entry is set after the behaviour in XAML, so it is picked up when it arrives.
            if (e.PropertyName == nameof(SfTextInputLayout.Content))
                WatchContent(_layout.Content);
            if (e.PropertyName == nameof(SfTextInputLayout.Content) || e.PropertyName == nameof(SfTextInputLayout.HasError))
                UpdateState();
        }

        private void WatchContent(View content)
        {
            if (_content != null)
            {
                _content.Focused -= OnContentFocusChanged;
                _content.Unfocused -= OnContentFocusChanged;
            }
            _content = content;
            if (_content != null)
            {
                _content.Focused += OnContentFocusChanged;
                _content.Unfocused += OnContentFocusChanged;
            }
        }

        private void OnContentFocusChanged(object sender, FocusEventArgs e)
        {
            UpdateState();
        }

        private void UpdateState()
        {
            var state = _layout.HasError ? "Error" : _content?.IsFocused == true ? "Focused" : "Normal";
            VisualStateManager.GoToState(_layout, state);
        }
    }
}
