/*
 * Exposes a replaceable, observable list of avatars to choose from.
 */
using System.Collections.ObjectModel;
using WhatsItSay.Core.Models;

namespace WhatsItSay.Core.ViewModels
{
    public interface IAvatarProvider
    {
        ObservableCollection<Avatar> Avatars { get; set; }
    }
}
