// Stand-in for SQLite.Net-PCL written for this project.
namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform { }
}

namespace SQLite.Net.Platform.XamarinAndroid
{
    public class SQLitePlatformAndroid : SQLite.Net.Interop.ISQLitePlatform { }
}
