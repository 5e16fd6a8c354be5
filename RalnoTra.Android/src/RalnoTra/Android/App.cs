/*
 * When the Android application is created, this builds the app-wide Ninject kernel from
 * LocalNinjectModule, with extension loading turned off. Later calls to
 * ImplementationKernel.Kernel.Get, such as those in MainActivity, resolve services through this
 * kernel.
 */
using System;
using Android.App;
using Android.Preferences;
using Android.Runtime;
using BelnoTra.Hybrid;
using BelnoTra.Hybrid.Android;

namespace RalnoTra.Android
{
    [Application(Debuggable = false)]
    public class App : BaseApp
    {
        public App(IntPtr javaReference, JniHandleOwnership transfer): base(javaReference, transfer)
        {
            
        }

        public override void OnCreate()
        {
            base.OnCreate();
            
            ImplementationKernel.Kernel = new Ninject.StandardKernel( 
                new Ninject.NinjectSettings { LoadExtensions = false },  
                new Ultilities.LocalNinjectModule());
        }
    }
}
