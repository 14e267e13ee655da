// Stand-in for MvvmCross's Android views, fragments, presenter and setup, written for this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Converters;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Droid.Views
{
    public class MvxActivity : Activity, IMvxBindingContextOwner
    {
        public IMvxViewModel ViewModel { get; set; }

        public object DataContext
        {
            get { return ViewModel; }
            set { ViewModel = (IMvxViewModel)value; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ViewModel = ViewModel ?? MvxAndroidViewPresenter.ViewModelFor(this);
        }

        public override void SetContentView(int layoutResId)
        {
            SetContentView(this.BindingInflate(layoutResId, null));
        }

        protected override void OnDestroy()
        {
            MvxAndroidViewPresenter.Forget(this);
            base.OnDestroy();
        }
    }

    /// <summary>Runs the app's setup once for the phone's application, then shows the app start.</summary>
    public class MvxSplashScreenActivity : MvxActivity
    {
        static Context _InitializedFor;

        protected override void OnResume()
        {
            base.OnResume();
            if (_InitializedFor != ApplicationContext)
            {
                var setupType = GetType().Assembly.GetTypes().First(t => typeof(MvvmCross.Droid.Platform.MvxAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract);
                ((MvvmCross.Droid.Platform.MvxAndroidSetup)Activator.CreateInstance(setupType, ApplicationContext)).Initialize();
                _InitializedFor = ApplicationContext;
            }
            Mvx.Resolve<IMvxAppStart>().Start();
        }
    }

    /// <summary>
    /// Shows a view model by starting the activity named after it (FooViewModel opens Foo) and
    /// closes it by finishing that activity.
    /// </summary>
    public class MvxAndroidViewPresenter : IMvxViewPresenter
    {
        const string LaunchData = "MvxLaunchData";
        static readonly Dictionary<string, IMvxViewModel> _Pending = new Dictionary<string, IMvxViewModel>();
        static readonly List<Activity> _Shown = new List<Activity>();
        static Assembly[] _ViewModelAssemblies = new Assembly[0];
        readonly Context _ApplicationContext;
        readonly Assembly _ViewAssembly;

        public MvxAndroidViewPresenter(Context applicationContext, Assembly viewAssembly, params Assembly[] viewModelAssemblies)
        {
            _ApplicationContext = applicationContext;
            _ViewAssembly = viewAssembly;
            _ViewModelAssemblies = viewModelAssemblies;
        }

        /// <summary>
        /// This stub loads the view model when Show runs and keeps it in a static table until the
        /// new activity claims it by the key in its intent; MvvmCross instead puts the serialised
        /// request in the intent's MvxLaunchData extra and loads the view model when the activity
        /// is created.
        /// </summary>
        public void Show(MvxViewModelRequest request)
        {
            var viewName = request.ViewModelType.Name.Substring(0, request.ViewModelType.Name.Length - "ViewModel".Length);
            var viewType = _ViewAssembly.GetTypes().FirstOrDefault(t => t.Name == viewName && typeof(Activity).IsAssignableFrom(t))
                ?? throw new KeyNotFoundException("Failed to find view for " + request.ViewModelType.Name);
            var key = Guid.NewGuid().ToString();
            lock (_Pending) _Pending[key] = MvxViewModelLoader.LoadViewModel(request);
            var intent = new Intent(_ApplicationContext, viewType);
            intent.PutExtra(LaunchData, key);
            _ApplicationContext.StartActivity(intent);
        }

        public void Close(IMvxViewModel viewModel)
        {
            lock (_Shown) _Shown.LastOrDefault(a => (a as IMvxBindingContextOwner)?.DataContext == viewModel)?.Finish();
        }

        /// <summary>The view model a request made for this activity, or else a new one named after it.</summary>
        internal static IMvxViewModel ViewModelFor(Activity activity)
        {
            lock (_Shown) _Shown.Add(activity);
            var key = activity.Intent?.GetStringExtra(LaunchData);
            IMvxViewModel viewModel = null;
            lock (_Pending)
                if (key != null && _Pending.Remove(key, out viewModel))
                    return viewModel;
            var viewModelType = _ViewModelAssemblies.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == activity.GetType().Name + "ViewModel");
            return viewModelType == null ? null : MvxViewModelLoader.LoadViewModel(new MvxViewModelRequest(viewModelType, null));
        }

        internal static void Forget(Activity activity)
        {
            lock (_Shown) _Shown.Remove(activity);
        }
    }
}

namespace MvvmCross.Droid.Platform
{
    using MvvmCross.Droid.Views;

    public abstract class MvxAndroidSetup
    {
        protected MvxAndroidSetup(Context applicationContext)
        {
            ApplicationContext = applicationContext;
        }

        protected Context ApplicationContext { get; }

        protected abstract IMvxApplication CreateApp();

        /// <summary>
        /// A new container; the plugin bootstrap actions and value converters of the app's
        /// assemblies; the app itself; and the presenter that shows its view models.
        /// </summary>
        public virtual void Initialize()
        {
            Mvx.Reset();
            var viewAssembly = GetType().Assembly;
            foreach (var type in viewAssembly.GetTypes().Where(t => typeof(IMvxBootstrapAction).IsAssignableFrom(t) && !t.IsAbstract))
                ((IMvxBootstrapAction)Activator.CreateInstance(type)).Run();
            var app = CreateApp();
            foreach (var type in new[] { viewAssembly, app.GetType().Assembly }.SelectMany(a => a.GetTypes())
                         .Where(t => typeof(IMvxValueConverter).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters))
                MvxValueConverterRegistry.AddOrOverwriteFrom(type);
            Mvx.RegisterSingleton<IMvxViewPresenter>(new MvxAndroidViewPresenter(ApplicationContext, viewAssembly, app.GetType().Assembly));
            app.Initialize();
        }
    }
}

namespace MvvmCross.Droid.Support.V4
{
    using MvvmCross.Droid.Views;

    public class MvxFragmentActivity : Android.Support.V4.App.FragmentActivity, IMvxBindingContextOwner
    {
        public IMvxViewModel ViewModel { get; set; }

        public object DataContext
        {
            get { return ViewModel; }
            set { ViewModel = (IMvxViewModel)value; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            ViewModel = ViewModel ?? MvxAndroidViewPresenter.ViewModelFor(this);
        }

        public override void SetContentView(int layoutResId)
        {
            SetContentView(this.BindingInflate(layoutResId, null));
        }

        protected override void OnDestroy()
        {
            MvxAndroidViewPresenter.Forget(this);
            base.OnDestroy();
        }
    }

    /// <summary>
    /// In this stub the fragment only holds a data context, while the MvvmCross fragment also owns
    /// a binding context that binds its inflated views to it.
    /// </summary>
    public class MvxFragment : Android.Support.V4.App.Fragment, IMvxBindingContextOwner
    {
        public object DataContext { get; set; }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set { DataContext = value; }
        }
    }
}

namespace MvvmCross.Droid.FullFragging.Fragments
{
    /// <summary>
    /// Holds only a data context, unlike the MvvmCross fragment, which also owns a binding context.
    /// </summary>
    public class MvxFragment : Fragment, IMvxBindingContextOwner
    {
        public object DataContext { get; set; }

        public IMvxViewModel ViewModel
        {
            get { return DataContext as IMvxViewModel; }
            set { DataContext = value; }
        }
    }
}
