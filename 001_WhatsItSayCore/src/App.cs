/*
 * Sets up the MvvmCross application, registering its services and making the board screen the
 * starting view model.
 */
using MvvmCross.Platform.IoC;
using WhatsItSay.Core.Utility;

namespace WhatsItSay.Core
{
	public class App
		: MvvmCross.Core.ViewModels.MvxApplication
	{
        public static DBHelper DB;
        public const string DATABASE_NAME = "WhatsItSay.s3db";

        public override void Initialize()
		{
            // Types whose names end in Service are registered under their interfaces and are
            // created only on first resolve.
            CreatableTypes()
                .EndingWith("Service")
                .AsInterfaces()
                .RegisterAsLazySingleton();

            RegisterAppStart<ViewModels.TheBoardViewModel>();
		}
	}
}
