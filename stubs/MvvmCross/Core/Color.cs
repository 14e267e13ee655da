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

        public int ARGB
        {
            get { return (A << 24) | (R << 16) | (G << 8) | B; }
        }

        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }
}
