/*
 * Base for the app's screen models, adding a back command, empty navigation hooks and bindable
 * flags for orientation and ad size. Setting either screen dimension reclassifies the display at
 * once, choosing portrait or landscape and exactly one of the tiny, small or big ad flags.
 */
using System.Windows.Input;

namespace WhatsItSay.Core.ViewModels
{
    public class ViewModel : MvvmCross.Core.ViewModels.MvxViewModel
    {
        #region Data member methods...

        private bool _BigAdsVisible;
        private bool _DisableAds;
        private bool _Landscape;
        private bool _Portrait;
        private double _ScreenHeight;
        private double _ScreenWidth;
        private bool _SmallAdsVisible;
        private bool _TinyAdsVisible;

        public ViewModel() 
        {
            // Before any screen size arrives, the small ad is the one shown; the first dimension
            // set replaces this choice.
            SmallAdsVisible = true;
        }

        public ICommand BackCommand
        {
            get
            {
                return new MvvmCross.Core.ViewModels.MvxCommand(() =>
                {
                    // Close(this) asks MvvmCross to close this view model, giving every screen an
                    // inherited back action.
                    Close(this);
                });
            }
        }

        public bool BigAdsVisible
        {
            get { return _BigAdsVisible; }
            set { SetProperty(ref _BigAdsVisible, value); }
        }

        public bool DisableAds
        {
            get { return _DisableAds; }
            set { SetProperty(ref _DisableAds, value); }
        }

        public bool Landscape
        {
            get { return _Landscape; }
            set { SetProperty(ref _Landscape, value); }
        }

        /// <summary>
        /// Empty hooks that subclasses can override to react when their page is left or shown.
        /// </summary>
        public virtual void NavigatedFrom()
        {

        }

        public virtual void NavigatedTo()
        {

        }

        public bool Portrait
        {
            get { return _Portrait; }
            set { SetProperty(ref _Portrait, value); }
        }

        public bool SmallAdsVisible
        {
            get { return _SmallAdsVisible; }
            set { SetProperty(ref _SmallAdsVisible, value); }
        }

        public double ScreenHeight
        {
            get { return _ScreenHeight; }
            set 
            { 
                SetProperty(ref _ScreenHeight, value);
                // The display is re-evaluated after each dimension, so setting width then height
                // runs twice. With height still 0, the first pass sees landscape, and the second
                // pass corrects it.
                EvaluateDisplayGeometry();
            }
        }

        public double ScreenWidth
        {
            get { return _ScreenWidth; }
            set
            {
                SetProperty(ref _ScreenWidth, value);
                EvaluateDisplayGeometry();
            }
        }

        public bool TinyAdsVisible
        {
            get { return _TinyAdsVisible; }
            set { SetProperty(ref _TinyAdsVisible, value); }
        }
        
        private void EvaluateDisplayGeometry()
        {
            // Equal sides count as portrait. The longer side picks the ad: up to 640 gives tiny,
            // up to 1600 gives small, and above that gives big. For example, 800 by 1280 is
            // portrait with small ads, and 1920 by 1080 is landscape with big ads.
            if (ScreenWidth <= ScreenHeight)
            {
                Portrait = true;
                Landscape = false;

                // All three flags are cleared first, so only the one chosen below stays set.
                BigAdsVisible = false;
                SmallAdsVisible = false;
                TinyAdsVisible = false;

                if (_ScreenHeight <= 640)
                {
                    TinyAdsVisible = true;
                }
                else if (_ScreenHeight <= 1600)
                {
                    SmallAdsVisible = true;
                }
                else
                {
                    BigAdsVisible = true;
                }
            }
            else
            {
                Landscape = true;
                Portrait = false;

                BigAdsVisible = false;
                SmallAdsVisible = false;
                TinyAdsVisible = false;

                if (_ScreenWidth <= 640)
                {
                    TinyAdsVisible = true;
                }
                else if (_ScreenWidth <= 1600)
                {
                    SmallAdsVisible = true;
                }
                else
                {
                    BigAdsVisible = true;
                }
            }
        }

        #endregion
    }
}
