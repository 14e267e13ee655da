/*
 * Holds one bindable Avatar, created new in the constructor so the property is not null when a
 * view first binds.
 */
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.ViewModels
{
    public class AvatarLoadViewModel : ViewModel
    {
        Avatar _Avatar;
        public AvatarLoadViewModel()
        {
            Avatar = new Avatar();
        }
        public Avatar Avatar
        {
            get
            {
                return _Avatar;
            }
            set
            {
                SetProperty(ref _Avatar, value);
            }
        }
    }
}
