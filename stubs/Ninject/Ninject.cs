// Stand-in for Ninject, Ninject.Web.Common and Ninject.MVC5 (not served here): only the members that
// NinjectWebCommon calls. The kernel builds a class through its public constructor, each parameter from the bindings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject
{
    public interface IContext
    {
        IKernel Kernel { get; }
    }

    public interface IKernel : IDisposable
    {
        Binding<T> Bind<T>();
        object Get(Type service);
    }

    public class Binding<T>
    {
        private readonly Dictionary<Type, Func<IContext, object>> bindings;

        internal Binding(Dictionary<Type, Func<IContext, object>> bindings)
        {
            this.bindings = bindings;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            bindings[typeof(T)] = ctx => ctx.Kernel.Get(typeof(TImplementation));
        }

        public void ToMethod(Func<IContext, T> method)
        {
            bindings[typeof(T)] = ctx => method(ctx);
        }
    }

    public class StandardKernel : IKernel, IContext
    {
        private readonly Dictionary<Type, Func<IContext, object>> bindings = new Dictionary<Type, Func<IContext, object>>();

        public IKernel Kernel => this;

        public Binding<T> Bind<T>() => new Binding<T>(bindings);

        /// <summary>Returns null for an unbound interface or abstract class.</summary>
        public object Get(Type service)
        {
            if (bindings.TryGetValue(service, out var make))
                return make(this);
            // Ninject throws an ActivationException for a service it cannot resolve; this stub
            // gives null instead.
            if (service.IsInterface || service.IsAbstract)
                return null;
            var constructor = service.GetConstructors().OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Get(p.ParameterType)).ToArray());
        }

        public void Dispose() => bindings.Clear();
    }
}

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel => kernel;

        /// <summary>Creates the kernel and hands it to MVC, which then creates the controllers through it.</summary>
        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernel = createKernelCallback();
            DependencyResolver.SetResolver(kernel.Get, service => new[] { kernel.Get(service) }.Where(o => o != null));
        }

        public void ShutDown()
        {
            kernel?.Dispose();
            kernel = null;
        }
    }

    /// <summary>Plain stand-in: no binding here is scoped to a request, so there is nothing to dispose.</summary>
    public class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }
        public void Dispose() { }
    }

    /// <summary>Plain stand-in: the kernel is handed to MVC by the Bootstrapper.</summary>
    public class NinjectHttpModule : OnePerRequestHttpModule { }

    /// <summary>Plain stand-in: the application needs no injection of its own.</summary>
    public class HttpApplicationInitializationHttpModule : OnePerRequestHttpModule { }
}
