// Stand-in of Android's start: creates the app and its launcher activity as the system does, then prints the screen.
using System;
using Android.App;
using Android.Runtime;
using Sugar.Uzlet;

var instrumentation = new Instrumentation();
instrumentation.CallApplicationOnCreate(new UzletApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer));
var activity = new UzletActivity();
instrumentation.CallActivityOnCreate(activity, null);
Console.WriteLine(activity.Window.DecorView);
