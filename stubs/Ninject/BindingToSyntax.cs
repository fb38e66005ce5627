// Stand-in for Ninject's binding syntax: To<TImplementation>() registers a transient service.
using Microsoft.Extensions.DependencyInjection;

namespace Ninject.Syntax
{
    public class BindingToSyntax<T>
    {
        private readonly IServiceCollection _services;

        public BindingToSyntax(IServiceCollection services)
        {
            _services = services;
        }

        /// <summary>
        /// Unlike Ninject, To returns nothing.
        /// </summary>
        public void To<TImplementation>() where TImplementation : T
        {
            _services.AddTransient(typeof(T), typeof(TImplementation));
        }
    }
}
