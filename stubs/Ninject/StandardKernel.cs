// Stand-in for Ninject's StandardKernel: loads the modules and resolves from Microsoft.Extensions.DependencyInjection.
using System;
using Microsoft.Extensions.DependencyInjection;
using Ninject.Modules;

namespace Ninject
{
    public class StandardKernel
    {
        private readonly IServiceProvider _provider;

        public StandardKernel(params NinjectModule[] modules)
        {
            var services = new ServiceCollection();
            foreach (var module in modules)
            {
                module.OnLoad(services);
            }
            _provider = services.BuildServiceProvider();
        }

        public T Get<T>()
        {
            // Unbound types throw InvalidOperationException here, not Ninject's
            // ActivationException.
            return _provider.GetRequiredService<T>();
        }
    }
}
