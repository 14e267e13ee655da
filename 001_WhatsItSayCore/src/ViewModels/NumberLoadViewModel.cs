/*
 * Holds one bindable Number, created in the constructor so the property is not null when a view
 * first binds to it.
 */
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.ViewModels
{
    public class NumberLoadViewModel : ViewModel
    {
        Number _Number;
        public NumberLoadViewModel()
        {
            Number = new Number();
        }
        public Number Number
        {
            get
            {
                return _Number;
            }
            set
            {
                SetProperty(ref _Number, value);
            }
        }

    }
}
