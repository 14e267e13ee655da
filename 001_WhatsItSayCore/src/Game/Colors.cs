/*
 * Supplies the game's fixed palette as MvvmCross colors, each given as red, green and blue plus
 * alpha, all from 0 to 255. Each property builds a new MvxColor every time it is read instead of
 * keeping a stored instance. Named web colors sit beside role colors for the background and the
 * tile faces, and three colors carry the Wis prefix.
 */
using MvvmCross.Platform.UI;

namespace WhatsItSay.Core.Game
{
    public static class Colors
    {
        public static MvxColor Chartreuse { get { return new MvxColor(127, 255, 0, 255); } }
        public static MvxColor DeepPink { get { return new MvxColor(255, 20, 147, 255); } }
        public static MvxColor DeepSkyBlue { get { return new MvxColor(0, 191, 255, 255); } }
        public static MvxColor DarkOrange { get { return new MvxColor(255, 140, 0, 255); } }
        public static MvxColor DodgerBlue { get { return new MvxColor(30, 144, 255, 255); } }
        public static MvxColor Gold { get { return new MvxColor(255, 215, 0, 255); } }
        public static MvxColor LawnGreen { get { return new MvxColor(124, 252, 0, 255); } }
        public static MvxColor Lime { get { return new MvxColor(0, 255, 0, 255); } }
        public static MvxColor LimeGreen { get { return new MvxColor(50, 205, 50, 255); } }
        public static MvxColor Magenta { get { return new MvxColor(255, 0, 255, 255); } }
        public static MvxColor MediumOrchid { get { return new MvxColor(186, 85, 211, 255); } }
        public static MvxColor MediumVioletRed { get { return new MvxColor(199, 21, 133, 255); } }
        public static MvxColor Orchid { get { return new MvxColor(218, 112, 214, 255); } }
        public static MvxColor OrangeRed { get { return new MvxColor(255, 69, 0, 255); } }
        public static MvxColor Red { get { return new MvxColor(255, 0, 0, 255); } }
        public static MvxColor Turquoise { get { return new MvxColor(64, 224, 208, 255); } }
        public static MvxColor Yellow { get { return new MvxColor(255, 255, 0, 255); } }
        public static MvxColor White { get { return new MvxColor(255, 255, 255, 255); } }
        public static MvxColor Background { get { return new MvxColor(255, 238, 232, 255); } }
        /// <summary>
        /// The number, points and prize backgrounds share the DodgerBlue values 30, 144, 255. Each
        /// is its own property, so one face can be given another color without touching the others
        /// or DodgerBlue.
        /// </summary>
        public static MvxColor NumberBackground { get { return new MvxColor(30, 144, 255, 255); } }
        public static MvxColor PointsBackground { get { return new MvxColor(30, 144, 255, 255); } }
        public static MvxColor PrizeBackground { get { return new MvxColor(30, 144, 255, 255); } }
        /// <summary>
        /// Alpha 0 makes this fully see-through, whatever the red, green and blue values are.
        /// </summary>
        public static MvxColor Transparent { get { return new MvxColor(0, 0, 0, 0); } }

        public static MvxColor WisOrange { get { return new MvxColor(255, 88, 22, 255); } }
        public static MvxColor WisPink { get { return new MvxColor(255, 15, 219, 255); } }
        public static MvxColor WisTeal { get { return new MvxColor(12, 234, 255, 255); } }
    }

}
