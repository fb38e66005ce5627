// Stand-in for Ninject's NinjectModule: a binding becomes a transient registration in Microsoft.Extensions.DependencyInjection.
using Microsoft.Extensions.DependencyInjection;
using Ninject.Syntax;

namespace Ninject.Modules
{
    public abstract class NinjectModule
    {
        private IServiceCollection _services;

        public abstract void Load();

        public BindingToSyntax<T> Bind<T>()
        {
            return new BindingToSyntax<T>(_services);
        }

        internal void OnLoad(IServiceCollection services)
        {
            _services = services;
            Load();
        }
    }
}
