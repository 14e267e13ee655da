// Stand-in for MvvmCross's MvxColor (MvvmCross.Platform.UI), written for this project.
namespace MvvmCross.Platform.UI
{
    public class MvxColor
    {
        public MvxColor(int red, int green, int blue, int alpha = 255)
        {
            R = red;
            G = green;
            B = blue;
            A = alpha;
        }

        public int R { get; }
        public int G { get; }
        public int B { get; }
        public int A { get; }
    }
}
