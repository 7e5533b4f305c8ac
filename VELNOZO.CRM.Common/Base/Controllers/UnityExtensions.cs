using Unity;

namespace VELNOZO.CRM.Common.Base.Controllers
{
    public static class UnityExtensions
    {
        /// <summary>
        /// Hands out the T registered in the container (a registered singleton stays the same instance).
        /// </summary>
        public static T ResolveFor<T>(this IUnityContainer container)
        {
            return container.Resolve<T>();
        }
    }
}
