/*
 * Holds one bindable Saying, created in the constructor so the property has an object before any
 * view binds.
 */
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.ViewModels
{
    public class SayingLoadViewModel : ViewModel
    {
        Saying _Saying;
        public SayingLoadViewModel()
        {
            Saying = new Saying();
        }
        public Saying Saying
        {
            get
            {
                return _Saying;
            }
            set
            {
                SetProperty(ref _Saying, value);
            }
        }
    }
}
