// The stand-in phone, written for this project: one main thread with its looper, the activity stack in Android's
// lifecycle order, dialogs, the camera and the file picker, and the user's commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;

namespace Android.StandIn
{
    public class PhoneException : Exception
    {
        public PhoneException(string message) : base(message)
        {
        }
    }

    public class Phone
    {
        readonly TextWriter _Output;
        readonly List<Activity> _Stack = new List<Activity>();
        readonly List<AlertDialog> _Dialogs = new List<AlertDialog>();
        Tuple<Activity, int, Intent> _External;

        public Phone(Assembly app, string dataDirectory, TextWriter output, int screenWidth = 1080, int screenHeight = 1920)
        {
            Current = this;
            App = app;
            AppDirectory = Path.GetDirectoryName(app.Location);
            FilesDirectory = Path.GetFullPath(Path.Combine(dataDirectory, "files"));
            Directory.CreateDirectory(FilesDirectory);
            _Output = output;
            ScreenWidth = screenWidth;
            ScreenHeight = screenHeight;
            Resources = new ResourceTable(app);
            MainLooper = new Looper { Crashed = e => Print("crash " + e) };
            Looper.MainLooper = MainLooper;
            new Thread(MainLooper.Loop) { IsBackground = true, Name = "main" }.Start();
            RunOnMain(() => Application = new Context());
        }

        public static Phone Current { get; private set; }

        public Assembly App { get; }
        public int ScreenWidth { get; }
        public int ScreenHeight { get; }
        internal string AppDirectory { get; }
        internal string FilesDirectory { get; }
        internal Context Application { get; private set; }
        internal Looper MainLooper { get; }
        internal ResourceTable Resources { get; }

        /// <summary>The activity in front, or null once the app has closed.</summary>
        public Activity Activity
        {
            get { return _Stack.LastOrDefault(); }
        }

        public void Print(string line)
        {
            lock (_Output)
            {
                _Output.WriteLine(line);
                _Output.Flush();
            }
        }

        /// <summary>Starts the activity whose [Activity] attribute says MainLauncher.</summary>
        public void Launch()
        {
            var launcher = App.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            RunOnMain(() => StartActivity(new Intent(Application, launcher), null, -1));
        }

        /// <summary>Runs the action on the main thread, waits for it and for what it posted, and rethrows its error.</summary>
        public void RunOnMain(Action action)
        {
            if (MainLooper.IsCurrentThread)
            {
                action();
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                MainLooper.Post(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, 0, null);
                done.Wait();
            }
            MainLooper.WaitIdle();
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        public void Quit()
        {
            MainLooper.Quit();
        }

        /// <summary>One typed command; what goes wrong is printed, as the phone would show nothing happen.</summary>
        public void Command(string line)
        {
            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return;
            string arg1 = parts.Length > 1 ? parts[1] : null;
            string rest = parts.Length > 1 ? line.Trim().Substring(parts[0].Length).Trim() : null;
            string arg2 = parts.Length > 2 ? parts[2] : "";
            try
            {
                switch (parts[0])
                {
                    case "show": Print(Show()); break;
                    case "tap": Tap(arg1); break;
                    case "type": Type(arg1, arg2); break;
                    case "choose": Choose(arg1, arg2); break;
                    case "menu": Menu(arg1); break;
                    case "button": Button(rest); break;
                    case "back": Back(); break;
                    case "result": Result(rest); break;
                    case "wait": Wait(int.Parse(arg1)); break;
                    default: throw new PhoneException("unknown command " + parts[0]);
                }
            }
            catch (PhoneException e)
            {
                Print("error " + e.Message);
            }
            catch (Exception e)
            {
                Print("crash " + e);
            }
        }

        public void Tap(string id)
        {
            RunOnMain(() =>
            {
                var view = ShownView(id);
                var target = view.Descendants().FirstOrDefault(v => v.Clickable && Shown(v)) ?? throw new PhoneException(id + " is not clickable");
                if (!target.Enabled) throw new PhoneException(id + " is not enabled");
                target.PerformClick();
            });
        }

        public void Type(string id, string text)
        {
            RunOnMain(() =>
            {
                var editText = ShownView(id) as EditText ?? throw new PhoneException(id + " is not a text field");
                if (!editText.Enabled) throw new PhoneException(id + " is not enabled");
                editText.Text = text;
            });
        }

        /// <summary>A spinner's item by its text (or position), or a pager's page by number.</summary>
        public void Choose(string id, string item)
        {
            RunOnMain(() =>
            {
                var view = ShownView(id);
                if (view is Android.Support.V4.View.ViewPager pager)
                {
                    pager.CurrentItem = int.Parse(item);
                    return;
                }
                var spinner = view as Spinner ?? throw new PhoneException(id + " is not a spinner or pager");
                if (!spinner.Enabled) throw new PhoneException(id + " is not enabled");
                var items = spinner.Items?.Cast<object>().Select(i => i?.ToString()).ToList() ?? new List<string>();
                int position = items.FindIndex(i => string.Equals(i, item, StringComparison.OrdinalIgnoreCase));
                if (position < 0 && !(int.TryParse(item, out position) && position >= 0 && position < items.Count))
                    throw new PhoneException(id + " has no item " + item);
                spinner.SetSelection(position);
            });
        }

        public void Menu(string id)
        {
            RunOnMain(() =>
            {
                var activity = Front();
                var item = activity.OptionsMenu?.FindItem(Resources.Id("Id", id));
                if (item == null || !item.IsVisible) throw new PhoneException("no menu item " + id);
                activity.OnOptionsItemSelected(item);
            });
        }

        public void Button(string caption)
        {
            RunOnMain(() =>
            {
                var dialog = _Dialogs.LastOrDefault() ?? throw new PhoneException("no dialog is open");
                var button = dialog.Buttons.FirstOrDefault(b => string.Equals(b.Item1, caption, StringComparison.OrdinalIgnoreCase))
                    ?? throw new PhoneException("the dialog has no button " + caption);
                _Dialogs.Remove(dialog);
                button.Item3?.Invoke(dialog, new DialogClickEventArgs(button.Item2));
            });
        }

        public void Back()
        {
            RunOnMain(() =>
            {
                var dialog = _Dialogs.LastOrDefault();
                if (dialog != null)
                {
                    // Android's back key cancels a cancelable dialog, which calls its cancel and
                    // dismiss listeners; this stub only takes the dialog off the screen and calls
                    // nothing.
                    if (dialog.Cancelable) _Dialogs.Remove(dialog);
                    return;
                }
                if (_External != null)
                {
                    Result("cancel");
                    return;
                }
                _Stack.LastOrDefault()?.OnBackPressed();
            });
        }

        /// <summary>Answers the camera or the file picker with a picture file, or "cancel".</summary>
        public void Result(string file)
        {
            RunOnMain(() =>
            {
                var external = _External ?? throw new PhoneException("neither the camera nor the file picker is in front");
                Intent data = null;
                var result = Android.App.Result.Canceled;
                if (file != "cancel")
                {
                    if (!File.Exists(file)) throw new PhoneException("no file " + file);
                    result = Android.App.Result.Ok;
                    if (external.Item3.Action == MediaStore.ActionImageCapture)
                        File.Copy(file, ((Android.Net.Uri)external.Item3.GetExtra(MediaStore.ExtraOutput)).Path, true);
                    else
                        data = new Intent((string)null) { Data = Android.Net.Uri.FromFile(new Java.IO.File(file)) };
                }
                _External = null;
                external.Item1.PerformActivityResult(external.Item2, result, data);
                Print("screen " + Label(external.Item1));
                external.Item1.PerformResume();
            });
        }

        public void Wait(int milliseconds)
        {
            Thread.Sleep(milliseconds);
            MainLooper.WaitIdle();
        }

        /// <summary>The screen in front: its views, menu and any open dialog.</summary>
        public string Show()
        {
            var text = new StringBuilder();
            RunOnMain(() =>
            {
                var activity = _Stack.LastOrDefault();
                if (activity == null)
                {
                    text.Append("no app running");
                    return;
                }
                text.AppendFormat("screen {0} {1}x{2} {3}", Label(activity), ScreenWidth, ScreenHeight, activity.RequestedOrientation.ToString().ToLower()).AppendLine();
                if (activity.OptionsMenu != null)
                    text.Append("menu:").Append(string.Concat(activity.OptionsMenu.Items.Where(i => i.IsVisible).Select(i => " " + Resources.Name("Id", i.ItemId) + " \"" + i.Title + "\""))).AppendLine();
                Describe(activity.Decor, 0, text);
                if (_External != null) text.AppendLine(_External.Item3.Action == MediaStore.ActionImageCapture ? "camera in front" : "file picker in front");
                foreach (var dialog in _Dialogs) text.AppendLine(Describe(dialog));
            });
            return text.ToString().TrimEnd();
        }

        void Describe(View view, int depth, StringBuilder text)
        {
            if (view != _Stack.Last().Decor)
            {
                text.Append(' ', depth * 2).Append(Resources.Name("Id", view.Id) ?? "-").Append(' ').Append(view.GetType().Name);
                var value = view.Describe();
                if (value != null) text.Append(' ').Append(value);
                if (view.Visibility != ViewStates.Visible) text.Append(" (").Append(view.Visibility.ToString().ToLower()).Append(')');
                if (!view.Enabled) text.Append(" (disabled)");
                text.AppendLine();
                if (view.Visibility != ViewStates.Visible) return;
                depth++;
            }
            if (view is ViewGroup group)
                for (int i = 0; i < group.ChildCount; i++) Describe(group.GetChildAt(i), depth, text);
        }

        static string Describe(AlertDialog dialog)
        {
            return "dialog \"" + dialog.Title + "\": " + dialog.Message.Replace("\n", "\\n") + string.Concat(dialog.Buttons.Select(b => " [" + b.Item1 + "]"));
        }

        static string Label(Activity activity)
        {
            return (activity.GetType().GetCustomAttribute<ActivityAttribute>()?.Label ?? activity.GetType().Name) + " (" + activity.GetType().Name + ")";
        }

        Activity Front()
        {
            if (_Dialogs.Count > 0) throw new PhoneException("a dialog is open");
            if (_External != null) throw new PhoneException("the app is not in front");
            return _Stack.LastOrDefault() ?? throw new PhoneException("no app running");
        }

        View ShownView(string id)
        {
            var view = Front().FindViewById<View>(Resources.Id("Id", id)) ?? throw new PhoneException("no view " + id + " on this screen");
            if (!Shown(view)) throw new PhoneException(id + " is not visible");
            return view;
        }

        static bool Shown(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
                if (v.Visibility != ViewStates.Visible) return false;
            return true;
        }

        internal void ShowDialog(AlertDialog dialog)
        {
            _Dialogs.Add(dialog);
            Print(Describe(dialog));
        }

        /// <summary>An app activity comes in front on the next turn of the looper; the camera and file picker come in front at once.</summary>
        internal void StartActivity(Intent intent, Activity from, int requestCode)
        {
            if (intent.Component == null)
            {
                // Android throws ActivityNotFoundException when nothing answers an intent; this
                // stub throws PhoneException, and treats any intent without a component that is
                // started for a result as a call to the camera or file picker.
                if (from == null || requestCode < 0) throw new PhoneException("nothing on this phone answers " + intent.Action);
                _External = Tuple.Create(from, requestCode, intent);
                // Android would also stop the activity once the camera or picker covers it, and on
                // return call onRestart and onStart before onResume; this stub only pauses it now
                // and later resumes it in Result.
                from.PerformPause();
                Print(intent.Action == MediaStore.ActionImageCapture ? "camera in front" : "file picker in front");
                return;
            }
            MainLooper.Post(() =>
            {
                var previous = _Stack.LastOrDefault();
                previous?.PerformPause();
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                _Stack.Add(activity);
                activity.PerformCreate();
                Print("screen " + Label(activity));
                activity.PerformStart();
                activity.PerformResume();
                activity.PerformCreateOptionsMenu();
                if (previous == null) return;
                previous.PerformStop();
                if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) previous.Finish();
            }, 0, null);
        }

        internal void Finish(Activity activity)
        {
            MainLooper.Post(() =>
            {
                bool inFront = activity == _Stack.LastOrDefault();
                // Android pauses the finishing activity, then restarts, starts and resumes the one
                // below it, and only after that stops and destroys the finishing one; this stub
                // stops and destroys it first and calls no restart on the one below.
                if (inFront)
                {
                    activity.PerformPause();
                    activity.PerformStop();
                }
                activity.PerformDestroy();
                _Stack.Remove(activity);
                _Dialogs.RemoveAll(d => d.Owner == activity);
                if (!inFront) return;
                var top = _Stack.LastOrDefault();
                if (top == null)
                {
                    Print("app closed");
                    return;
                }
                Print("screen " + Label(top));
                top.PerformStart();
                top.PerformResume();
            }, 0, null);
        }
    }
}
