// Stand-in for MvvmCross's view model types (MvvmCross.Core.ViewModels), written for this project.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using MvvmCross.Core.Views;
using MvvmCross.Platform;

namespace MvvmCross.Core.ViewModels
{
    public interface IMvxViewModel
    {
        void Start();
    }

    public class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            // Handlers run on the raising thread here; MvvmCross by default raises the event on
            // the user-interface thread.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(whichProperty));
        }

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        public virtual void Start()
        {
        }

        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null) where TViewModel : IMvxViewModel
        {
            Mvx.Resolve<IMvxViewPresenter>().Show(new MvxViewModelRequest(typeof(TViewModel), parameterValuesObject));
            return true;
        }

        protected bool Close(IMvxViewModel viewModel)
        {
            Mvx.Resolve<IMvxViewPresenter>().Close(viewModel);
            return true;
        }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType, object parameterValuesObject)
        {
            ViewModelType = viewModelType;
            ParameterValuesObject = parameterValuesObject;
        }

        public Type ViewModelType { get; }
        public object ParameterValuesObject { get; }
    }

    /// <summary>Creates a view model as MvvmCross does: through the IoC, then its parameterless Init, then Start.</summary>
    public static class MvxViewModelLoader
    {
        public static IMvxViewModel LoadViewModel(MvxViewModelRequest request)
        {
            var viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
            // Only a parameterless Init runs here, and the request's parameter values are never
            // passed; MvvmCross also fills an Init's parameters from them.
            var init = request.ViewModelType.GetMethod("Init", Type.EmptyTypes);
            init?.Invoke(viewModel, null);
            viewModel.Start();
            return viewModel;
        }
    }

    public class MvxCommand : ICommand
    {
        readonly Action _Execute;

        public MvxCommand(Action execute)
        {
            _Execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _Execute();
        }
    }
}

namespace MvvmCross.Core.Views
{
    using MvvmCross.Core.ViewModels;

    /// <summary>Shows and closes the view of a view model; the platform registers one.</summary>
    public interface IMvxViewPresenter
    {
        void Show(MvxViewModelRequest request);
        void Close(IMvxViewModel viewModel);
    }
}
