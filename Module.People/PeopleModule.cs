/*
 * Prism module whose Initialize registers the user management view with the Unity container.
 */
using Microsoft.Practices.Prism.Modularity;
using Unity;
using Module.People.Views;

namespace Module.People
{
    public class PeopleModule : IModule
    {
        private readonly IUnityContainer container;

        public PeopleModule(IUnityContainer container)
        {
            this.container = container;
        }

        public void Initialize()
        {
            // Registers UserManageView as object under its full type name, so resolving object
            // with that name produces a UserManageView.
            this.RegisterType();
        }

        /// <summary>
        /// 注册类型
        /// </summary>
        private void RegisterType()
        {
            //公共资源查询
            this.container.RegisterType<object, UserManageView>(typeof(UserManageView).FullName);
        }
    }
}
