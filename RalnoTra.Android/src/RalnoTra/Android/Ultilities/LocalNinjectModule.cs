/*
 * Ninject module that maps each framework interface to its Android class, each as one shared
 * instance per kernel.
 */
using BelnoTra.Hybrid;
using BelnoTra.Hybrid.Android;
using BelnoTra.Hybrid.Essentials;
using Ninject.Modules;

namespace RalnoTra.Android.Ultilities
{
    /// <summary>
    /// Binds each framework interface to its Android implementation.
    /// </summary>
    public class LocalNinjectModule : NinjectModule
    {
        /// <summary>
        /// Runs when the module is loaded into a kernel and makes seven bindings, one per
        /// interface.
        /// </summary>
        public override void Load()
        {
            Bind<IMainThread>().To<AndroidMainThread>().InSingletonScope();
            Bind<IAppSettings>().To<AndroidAppSettings>().InSingletonScope();
            Bind<IFileSystem>().To<AndroidFileSystem>().InSingletonScope();
            Bind<IHybridApp>().To<AndroidHybridApp>().InSingletonScope();
            Bind<ICamera>().To<AndroidCamera>().InSingletonScope();
            Bind<IFilePicker>().To<AndroidFilePicker>().InSingletonScope();
            Bind<INFC>().To<AndroidNFC>().InSingletonScope();
        }
    }
}
