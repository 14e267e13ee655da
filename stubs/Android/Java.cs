// Stand-in for Xamarin.Android's Java.Lang and Java.IO bindings, written for this project.
using System;

namespace Java.Lang
{
    public class Object
    {
    }

    public class Runnable : Object
    {
        readonly Action _Action;

        public Runnable(Action handler)
        {
            _Action = handler;
        }

        public void Run()
        {
            _Action();
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public File(File dir, string name) : this(System.IO.Path.Combine(dir.AbsolutePath, name))
        {
        }

        public string AbsolutePath { get; }

        public bool Exists()
        {
            return System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);
        }

        public bool Delete()
        {
            // Java's delete also removes an empty directory, but this stub returns false for any
            // directory.
            if (!System.IO.File.Exists(AbsolutePath)) return false;
            System.IO.File.Delete(AbsolutePath);
            return true;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
    }
}
