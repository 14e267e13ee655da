// Stand-in for Android.Widget and Android.Graphics, written for this project.
using System;
using System.Collections;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string _Text = "";

        public TextView(Context context) : base(context)
        {
        }

        public event EventHandler TextChanged;

        public string Text
        {
            get { return _Text; }
            set
            {
                // Setting the text it already has raises no TextChanged here; Android's setText
                // notifies its text watchers even then.
                if (_Text == (value ?? "")) return;
                _Text = value ?? "";
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        internal override string Describe()
        {
            return "\"" + Text.Replace("\n", "\\n") + "\"";
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Android.Graphics.Bitmap Bitmap { get; private set; }

        public void SetImageBitmap(Android.Graphics.Bitmap bm)
        {
            Bitmap = bm;
        }

        internal override string Describe()
        {
            return Bitmap == null ? "no image" : "image " + Bitmap.ByteCount + " bytes";
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class GridLayout : ViewGroup
    {
        public GridLayout(Context context) : base(context)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    /// <summary>Items stands in for the spinner's adapter: the phone lists and chooses from it.</summary>
    public class Spinner : View
    {
        public Spinner(Context context) : base(context)
        {
        }

        public IList Items { get; set; }
        public int SelectedItemPosition { get; private set; } = -1;

        public object SelectedItem
        {
            get { return Items != null && SelectedItemPosition >= 0 && SelectedItemPosition < Items.Count ? Items[SelectedItemPosition] : null; }
        }

        public event EventHandler ItemSelected;

        public void SetSelection(int position)
        {
            SelectedItemPosition = position;
            // ItemSelected fires at once on every call here, even for the current position;
            // Android fires it later, and only when the selection changes.
            ItemSelected?.Invoke(this, EventArgs.Empty);
        }

        internal override string Describe()
        {
            var items = new System.Collections.Generic.List<string>();
            if (Items != null)
                foreach (var item in Items) items.Add(item?.ToString());
            return "\"" + SelectedItem + "\" of [" + string.Join(" | ", items) + "]";
        }
    }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        readonly Context _Context;
        readonly string _Text;

        Toast(Context context, string text)
        {
            _Context = context;
            _Text = text;
        }

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast(context, text);
        }

        public void Show()
        {
            _Context.Phone.Print("toast " + _Text);
        }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int byteCount)
        {
            ByteCount = byteCount;
        }

        public int ByteCount { get; }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // No image is decoded here: any non-empty bytes give a bitmap whose ByteCount is the
            // length, and offset is ignored; Android returns null for bytes that are not an image.
            return data == null || length <= 0 ? null : new Bitmap(length);
        }
    }
}
