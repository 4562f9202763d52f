// Stand-in for Prism (Prism.Ioc.IContainerProvider): resolving from the container.
using System;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        T Resolve<T>();

        object Resolve(Type type);
    }
}
