/*
 * Starts the app under Prism with a Unity container: it registers the feature modules and resolves
 * the main window from the container. Once the modules are initialized, it logs a user in.
 * Exhibition mode logs in a fixed user. Otherwise a saved auto-login user is used, and failing
 * that a login dialog is shown. If login fails, the app and the process end.
 */
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.UnityExtensions;
using Unity;
using Module.Camera;
using Module.People;
using Module.Portable;
using Module.Sensor;
using System.Windows;
using System.Linq;
using Module.People.Models;
using Module.People.Views;
using Infrastructure;
using Shell.Views;
using System;
using Shell.Models;

namespace Shell
{
    public class Bootstrapper : UnityBootstrapper
    {
        protected override IModuleCatalog CreateModuleCatalog()
        {
            // Modules are listed in code by type, not discovered from a directory or a
            // configuration file.
            ModuleCatalog catalog = new ModuleCatalog();
            catalog.AddModule(typeof(ShellModule));
            catalog.AddModule(typeof(PeopleModule));
            catalog.AddModule(typeof(PortableModule));
            catalog.AddModule(typeof(SensorModule));
            catalog.AddModule(typeof(CameraModule));

            return catalog;
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
        }

        /// <summary>
        /// Resolving through the container lets Unity inject the view's constructor dependencies.
        /// </summary>
        protected override DependencyObject CreateShell()
        {
            return Container.Resolve<ShellView>();
        }


        #region InitializeModules
        protected override void InitializeModules()
        {
            // Module initialization comes first, so the login steps below run only after every
            // catalog module has started.
            base.InitializeModules();

            bool loginResult = false;

            //展会版登陆操作.
            if (Infrastructure.Models.Configuration.Instance.IsExhibition)
            {
                InfMediator.Instance.IsLogin = true;
                // Exhibition mode skips any dialog and installs a fixed non-admin user with the
                // first known role, or a null role if there are none.
                Module.People.Models.User.Current = new Module.People.Models.User()
                {
                    UserName = "管理员",
                    LoginName = "admin",
                    Role = PeopleMediator.Instance.Roles.FirstOrDefault(),
                    IsAdmin = false
                };
                loginResult = true;
            }
            else
            {
                //是否自动登陆
                bool autoLoginResult = false;
                // With no user matching the last saved login name, or with auto login turned off,
                // the dialog below decides the login.
                Module.People.Models.User currentUser = PeopleMediator.Instance.Users.FirstOrDefault(v => v.LoginName.Equals(Module.People.Models.Configuration.Instance.LastLoginName));
                if (currentUser != null && currentUser.IsAutoLogin)
                {
                    // Admin rights come from the role: role id 1 makes the user an admin, and any
                    // other id does not.
                    currentUser.IsAdmin = (currentUser.Role.RoleId == 1);
                    Module.People.Models.User.Current = currentUser;
                    loginResult = autoLoginResult = true;
                    InfMediator.Instance.IsLogin = true;
                }

                //非自动登陆
                if (loginResult == false)
                {
                    LoginView view = Container.Resolve<LoginView>();
                    view.ShowActivated = true;
                    // Only a true result counts as a login; cancelling gives false or null, which
                    // leads to shutdown.
                    autoLoginResult = view.ShowDialog() == true;
                }

                //激活窗体.
                bool activationResult = true;
                if (false == activationResult)
                {
                    ActivationView win = new ActivationView();
                    activationResult = win.ShowWindow() == true;
                }

                //上述登陆和激活都成功.
                loginResult = autoLoginResult && activationResult;
            }

            if (loginResult)
            {
                InfUtility.WriteLog(ShellLang.Instance.LoginLabel, true);
            }
            else
            {
                // Shutdown asks WPF to close, then Environment.Exit ends the process at once with
                // exit code 0.
                Application.Current.Shutdown();
                Environment.Exit(0);
            }
        }
        #endregion
    }
}
