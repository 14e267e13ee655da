// The stand-in phone's program, written for this project: it starts the app's launcher activity and hands each
// line of standard input to the phone as the user's command (show, tap, type, choose, menu, button, back,
// result, wait, quit). Options: --data DIR (the phone's storage, default ./phone-data), --screen WIDTHxHEIGHT.
using System;
using System.Reflection;
using Android.StandIn;

static class Program
{
    static void Main(string[] args)
    {
        string data = "phone-data";
        int width = 1080, height = 1920;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            if (args[i] == "--screen")
            {
                var size = args[i + 1].Split('x');
                width = int.Parse(size[0]);
                height = int.Parse(size[1]);
            }
        }
        var phone = new Phone(Assembly.Load("WhatsItSayDroid"), data, Console.Out, width, height);
        phone.Launch();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            phone.Command(line);
        phone.Quit();
    }
}
