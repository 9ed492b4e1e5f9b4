// Stand-in for the designer's input controls: a text box and a combo box, each with an
// expression button beside it when it handles the button, that show a validation failure on
// themselves.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace BelveNex.Plugins.UI.WPF.Controls
{
    public interface IValidatingControl
    {
        void FailValidation(string message);
    }

    /// <summary>Base of the input controls: the text, the expression button and the validation marking.</summary>
    public abstract class InputControl : UserControl, IValidatingControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(InputControl),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly RoutedEvent ButtonClickEvent = EventManager.RegisterRoutedEvent(
            nameof(ButtonClick), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(InputControl));

        private readonly Control field;
        private readonly Button button;

        /// <summary>The field's text property is kept equal to Text; without one, the subclass keeps them equal.</summary>
        protected InputControl(Control field, DependencyProperty fieldText)
        {
            this.field = field;
            if (fieldText != null)
                field.SetBinding(fieldText, new Binding(nameof(Text)) { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            // Shown once a handler is added: a field with no handler has no expression to build.
            button = new Button { Content = "...", Width = 24, Visibility = Visibility.Collapsed };
            button.Click += (sender, e) => RaiseEvent(new RoutedEventArgs(ButtonClickEvent, this));
            DockPanel.SetDock(button, Dock.Right);
            Content = new DockPanel { Children = { button, field } };
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public event RoutedEventHandler ButtonClick
        {
            add
            {
                AddHandler(ButtonClickEvent, value);
                button.Visibility = Visibility.Visible;
            }
            remove => RemoveHandler(ButtonClickEvent, value);
        }

        /// <summary>Moves the keyboard focus into the field.</summary>
        public new bool Focus()
        {
            return field.Focus();
        }

        /// <summary>Marks the field red with the message as its tip and focuses it; the next edit clears the mark.</summary>
        public void FailValidation(string message)
        {
            field.BorderBrush = Brushes.Red;
            field.ToolTip = message;
            field.Focus();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == TextProperty && field != null)
            {
                field.ClearValue(BorderBrushProperty);
                field.ClearValue(ToolTipProperty);
            }
        }
    }

    public class TextBox : InputControl
    {
        private readonly System.Windows.Controls.TextBox box;

        public TextBox() : this(new System.Windows.Controls.TextBox())
        {
        }

        private TextBox(System.Windows.Controls.TextBox box) : base(box, System.Windows.Controls.TextBox.TextProperty)
        {
            this.box = box;
        }

        public bool IsReadOnly
        {
            get => box.IsReadOnly;
            set => box.IsReadOnly = value;
        }

        public bool AcceptsReturn
        {
            get => box.AcceptsReturn;
            set => box.AcceptsReturn = value;
        }

        public int CaretIndex
        {
            get => box.CaretIndex;
            set => box.CaretIndex = value;
        }
    }

    public class ComboBox : InputControl
    {
        private readonly System.Windows.Controls.ComboBox box;

        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            nameof(ItemsSource), typeof(IEnumerable), typeof(ComboBox),
            new PropertyMetadata(null, (d, e) => ((ComboBox)d).box.ItemsSource = (IEnumerable)e.NewValue));

        public ComboBox() : this(new System.Windows.Controls.ComboBox { IsEditable = true })
        {
        }

        public static readonly RoutedEvent SelectionChangedEvent = EventManager.RegisterRoutedEvent(
            nameof(SelectionChanged), RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<object>), typeof(ComboBox));

        private ComboBox(System.Windows.Controls.ComboBox box) : base(box, System.Windows.Controls.ComboBox.TextProperty)
        {
            this.box = box;
            box.SelectionChanged += (sender, e) =>
            {
                e.Handled = true;
                var old = e.RemovedItems.Count > 0 ? e.RemovedItems[0] : null;
                RaiseEvent(new RoutedPropertyChangedEventArgs<object>(old, box.SelectedItem, SelectionChangedEvent));
            };
        }

        /// <summary>Raised when another item is chosen, from the list or from code; NewValue is the chosen item.</summary>
        public event RoutedPropertyChangedEventHandler<object> SelectionChanged
        {
            add => AddHandler(SelectionChangedEvent, value);
            remove => RemoveHandler(SelectionChangedEvent, value);
        }

        public int SelectedIndex
        {
            get => box.SelectedIndex;
            set => box.SelectedIndex = value;
        }

        /// <summary>Replaces the selected part of the typed text (all of it when none is selected).</summary>
        public string SelectedText
        {
            set
            {
                if (box.Template?.FindName("PART_EditableTextBox", box) is System.Windows.Controls.TextBox text && text.SelectionLength > 0)
                    text.SelectedText = value;
                else
                    Text = value;
            }
        }

        public string DisplayMemberPath
        {
            get => box.DisplayMemberPath;
            set => box.DisplayMemberPath = value;
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        /// <summary>Whether text can be typed besides picking an item; on by default, as the fields hold variable names.</summary>
        public bool IsEditable
        {
            get => box.IsEditable;
            set => box.IsEditable = value;
        }
    }
}

namespace BelveNex.Plugins.UI.WPF.Controls
{
    /// <summary>A text box whose text is shown masked, for values that must not be read on screen.</summary>
    public class MaskedTextBox : InputControl
    {
        private readonly PasswordBox box;

        public MaskedTextBox() : this(new PasswordBox())
        {
        }

        private MaskedTextBox(PasswordBox box) : base(box, null)
        {
            this.box = box;
            box.PasswordChanged += (sender, e) => Text = box.Password;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == TextProperty && box != null && box.Password != Text)
                box.Password = Text ?? string.Empty;
        }
    }
}
