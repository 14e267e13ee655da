// Stand-in for MvvmCross's Android data binding (local:MvxBind in layouts, BindingInflate, MvxSpinner), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.StandIn;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Platform.Converters;

namespace MvvmCross.Binding.Droid.BindingContext
{
    public interface IMvxBindingContextOwner
    {
        object DataContext { get; set; }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        /// <summary>Inflates the layout and binds each view's local:MvxBind to the owner's DataContext.</summary>
        public static View BindingInflate(this IMvxBindingContextOwner owner, int resourceId, ViewGroup viewGroup)
        {
            var context = owner as Context ?? ((FragmentBase)owner).Activity;
            // The data context is read once here, so setting the owner's DataContext later does
            // not rebind these views; MvvmCross rebinds them to the new context.
            var dataContext = owner.DataContext;
            return LayoutInflater.From(context).Inflate(resourceId, viewGroup, viewGroup != null, (view, attributes) =>
            {
                var bind = attributes.GetAttributeValue(null, "MvxBind");
                if (bind == null) return;
                foreach (var description in bind.Split(';').Select(d => d.Trim()).Where(d => d.Length > 0))
                    new MvxViewBinding(view, description, dataContext);
            });
        }
    }

    /// <summary>
    /// One "Target Source" binding, such as "Text Player.Name", "Visibility Visibility(IsOpen)" or
    /// "Text Points, Converter=Name". The source path is followed through property changes; EditText
    /// text and spinner selections also flow back to the source.
    /// </summary>
    class MvxViewBinding
    {
        static readonly Regex Function = new Regex(@"^(\w+)\((.*)\)$");

        readonly View _View;
        readonly string _Target;
        readonly object _Root;
        readonly string[] _Path;
        readonly IMvxValueConverter _Converter;
        readonly List<Tuple<INotifyPropertyChanged, PropertyChangedEventHandler>> _Listening = new List<Tuple<INotifyPropertyChanged, PropertyChangedEventHandler>>();
        bool _Updating;

        public MvxViewBinding(View view, string description, object root)
        {
            _View = view;
            _Root = root;
            var space = description.IndexOf(' ');
            _Target = space < 0 ? description : description.Substring(0, space);
            var parts = (space < 0 ? "" : description.Substring(space + 1)).Split(',').Select(p => p.Trim()).ToList();
            var source = parts[0];
            var function = Function.Match(source);
            if (function.Success)
            {
                _Converter = MvxValueConverterRegistry.Find(function.Groups[1].Value);
                source = function.Groups[2].Value.Trim();
            }
            // Other options such as Mode, ConverterParameter or FallbackValue are ignored here,
            // and converters always get a null parameter.
            foreach (var part in parts.Skip(1).Where(p => p.StartsWith("Converter=")))
                _Converter = MvxValueConverterRegistry.Find(part.Substring("Converter=".Length));
            // The path splits on dots only, so an indexed step such as Items[0], which MvvmCross
            // accepts, finds no property and binds null.
            _Path = source.Length == 0 || source == "." ? new string[0] : source.Split('.');

            Listen();
            if (_Target == "Click")
                view.Click += (s, e) =>
                {
                    var command = Value() as ICommand;
                    if (command != null && command.CanExecute(null)) command.Execute(null);
                };
            else
                Apply();
            if (_Target == "Text" && view is EditText editText)
                editText.TextChanged += (s, e) => PushBack(editText.Text);
            if (_Target == "SelectedItem" && view is Spinner spinner)
                spinner.ItemSelected += (s, e) => PushBack(spinner.SelectedItem);
        }

        void Listen()
        {
            foreach (var listening in _Listening) listening.Item1.PropertyChanged -= listening.Item2;
            _Listening.Clear();
            object item = _Root;
            foreach (var name in _Path)
            {
                if (item == null) break;
                if (item is INotifyPropertyChanged notifier)
                {
                    PropertyChangedEventHandler handler = (s, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name) OnSourceChanged();
                    };
                    notifier.PropertyChanged += handler;
                    _Listening.Add(Tuple.Create(notifier, handler));
                }
                item = item.GetType().GetProperty(name)?.GetValue(item);
            }
        }

        void OnSourceChanged()
        {
            var looper = Looper.MainLooper;
            if (looper != null && !looper.IsCurrentThread)
            {
                new Handler(looper).Post(OnSourceChanged);
                return;
            }
            Listen();
            if (_Target != "Click") Apply();
        }

        object Value()
        {
            object item = _Root;
            foreach (var name in _Path)
                item = item?.GetType().GetProperty(name)?.GetValue(item);
            return _Converter == null ? item : _Converter.Convert(item, typeof(object), null, CultureInfo.CurrentUICulture);
        }

        void Apply()
        {
            var value = Value();
            _Updating = true;
            try
            {
                switch (_Target)
                {
                    case "Text":
                        ((TextView)_View).Text = value?.ToString() ?? "";
                        break;
                    case "Visibility":
                        _View.Visibility = value is bool visible ? (visible ? ViewStates.Visible : ViewStates.Gone) : (ViewStates)value;
                        break;
                    case "BackgroundColor":
                        _View.SetBackgroundColor((Color)value);
                        break;
                    case "Bitmap":
                        var bytes = value as byte[];
                        ((ImageView)_View).SetImageBitmap(value as Bitmap ?? BitmapFactory.DecodeByteArray(bytes, 0, bytes?.Length ?? 0));
                        break;
                    default:
                        // A target with no matching property throws here; MvvmCross writes a
                        // binding warning and leaves the view unbound.
                        var property = _View.GetType().GetProperty(_Target) ?? throw new InvalidOperationException(_View.GetType().Name + " has no bindable " + _Target);
                        if (value != null && !property.PropertyType.IsInstanceOfType(value))
                            value = Convert.ChangeType(value, property.PropertyType);
                        property.SetValue(_View, value);
                        break;
                }
            }
            finally
            {
                _Updating = false;
            }
        }

        void PushBack(object value)
        {
            if (_Updating || _Path.Length == 0) return;
            object owner = _Root;
            foreach (var name in _Path.Take(_Path.Length - 1))
                owner = owner?.GetType().GetProperty(name)?.GetValue(owner);
            var property = owner?.GetType().GetProperty(_Path.Last());
            if (property == null || !property.CanWrite) return;
            if (_Converter != null) value = _Converter.ConvertBack(value, property.PropertyType, null, CultureInfo.CurrentUICulture);
            try
            {
                if (value != null && !property.PropertyType.IsInstanceOfType(value))
                    value = Convert.ChangeType(value, property.PropertyType);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                // Text that is not a value of the property's type leaves the property as it is.
                return;
            }
            property.SetValue(owner, value);
        }
    }
}

namespace MvvmCross.Binding.Droid.Views
{
    /// <summary>A spinner over ItemsSource, whose SelectedItem binds both ways.</summary>
    public class MvxSpinner : Spinner
    {
        IEnumerable _ItemsSource;

        public MvxSpinner(Context context) : base(context)
        {
        }

        public IEnumerable ItemsSource
        {
            get { return _ItemsSource; }
            set
            {
                if (_ItemsSource is INotifyCollectionChanged old) old.CollectionChanged -= ItemsChanged;
                _ItemsSource = value;
                if (_ItemsSource is INotifyCollectionChanged changing) changing.CollectionChanged += ItemsChanged;
                ItemsChanged(null, null);
            }
        }

        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                int position = Items?.IndexOf(value) ?? -1;
                if (position >= 0 && position != SelectedItemPosition) SetSelection(position);
            }
        }

        /// <summary>The selection stays on its item when it is still listed; otherwise the first item is selected.</summary>
        void ItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var selected = base.SelectedItem;
            Items = _ItemsSource?.Cast<object>().ToList();
            int position = Items?.IndexOf(selected) ?? -1;
            if (position >= 0 && selected != null) SetSelection(position);
            else if (Items != null && Items.Count > 0) SetSelection(0);
        }
    }
}
