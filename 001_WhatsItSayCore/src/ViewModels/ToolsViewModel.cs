/*
 * Screen model for a tools page. Each of its eight ICommand properties navigates to another view
 * model when executed, and IsDebug is a bindable flag set to false at construction. Back
 * navigation and the ad and orientation flags come from the shared ViewModel base.
 */
using System.Windows.Input;

namespace WhatsItSay.Core.ViewModels
{
    public class ToolsViewModel : ViewModel
    {
        #region Data member methods...

        private bool _IsDebug;

        public ToolsViewModel()
        {
            IsDebug = false;
        }

        public bool IsDebug
        {
            get {return _IsDebug;}
            // SetProperty raises a change notification only when the value actually differs.
            set {SetProperty(ref _IsDebug, value);}
        }

        #endregion

        #region ICommand methods...

        /// <summary>
        /// Every read of a command property builds a new MvxCommand. When run, it asks MvvmCross to
        /// show the named view model type and passes a newly constructed instance of that type as
        /// the navigation parameter object.
        /// </summary>
        public ICommand AvatarLoad
        {
            get
            {
                return new MvvmCross.Core.ViewModels.MvxCommand(() =>
                {
                    ShowViewModel<AvatarLoadViewModel>(new AvatarLoadViewModel());
                });
            }
        }

        public ICommand Database
        {
            get
            {
                return new MvvmCross.Core.ViewModels.MvxCommand(() =>
                {
                    ShowViewModel<DatabaseViewModel>(new DatabaseViewModel());
                });
            }
        }

        public ICommand Help
        {
            get
            {
                return new MvvmCross.Core.ViewModels.MvxCommand(() =>
                {
                    ShowViewModel<HelpViewModel>(new HelpViewModel());
                });
            }
        }

        public ICommand NumberLoad
        {
            get
            {
                return new MvvmCross.Core.ViewModels.MvxCommand(() =>
                {
                    ShowViewModel<NumberLoadViewModel>(new NumberLoadViewModel());
                });
            }
        }

        public ICommand PrizeLoad
        {
            get
            {
                return new MvvmCross.Core.ViewModels.MvxCommand(() =>
                {
                    ShowViewModel<PrizeLoadViewModel>(new PrizeLoadViewModel());
                });
            }
        }

        public ICommand SayingLoad
        {
            get
            {
                return new MvvmCross.Core.ViewModels.MvxCommand(() =>
                {
                    ShowViewModel<SayingLoadViewModel>(new SayingLoadViewModel());
                });
            }
        }

        public ICommand Support
        {
            get
            {
                return new MvvmCross.Core.ViewModels.MvxCommand(() =>
                {
                    ShowViewModel<SupportViewModel>(new SupportViewModel());
                });
            }
        }

        public ICommand WhatsNew
        {
            get
            {
                return new MvvmCross.Core.ViewModels.MvxCommand(() =>
                {
                    // Building the parameter object runs that view model's constructor, which for
                    // WhatsNewViewModel fills all of its release-note text.
                    ShowViewModel<WhatsNewViewModel>(new WhatsNewViewModel());
                });
            }
        }

        #endregion
    }
}
