using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using VELNOZO.CRM.Common;
using VELNOZO.CRM.Common.Base.Controllers;
using Xunit;

// Mono crashes when test classes load these assemblies' types on several threads at once: one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VELNOZO.CRM.Common.Tests
{
    /// <summary>
    /// Used only as the key the instance is registered and resolved under.
    /// </summary>
    internal interface IScreenController
    {
    }

    // a controller as the CRM's controllers are written: it registers its handler with the Messenger in its constructor
    internal class ScreenController : ControllerBase, IScreenController
    {
        /// <summary>
        /// Only CloseAllDocuments is recorded, so messages this controller does not handle leave
        /// the list unchanged.
        /// </summary>
        public readonly List<Messages> Handled = new List<Messages>();

        public ScreenController()
        {
            // Messenger.Default is shared by every test. Handled belongs to this instance, so
            // controllers made by other tests do not affect its count.
            Messenger.Default.Register<Messages>(this, Messagehandler);
        }

        private void Messagehandler(Messages message)
        {
            switch (message)
            {
                case Messages.CloseAllDocuments:
                    Handled.Add(message);
                    break;
            }
        }

        public T Resolve<T>()
        {
            return this.Unity.ResolveFor<T>();
        }
    }

    public class ControllerBaseTests
    {
        [Fact]
        public void ResolveFor_hands_out_the_controller_the_start_registered()
        {
            // an instance registration: Unity's build-up reflects over the WPF members, which Mono cannot load
            var registered = new ScreenController();
            var container = new UnityContainer();
            container.RegisterInstance<IScreenController>(registered);
            // A static shared by every test in this assembly. It stays set after this test; the
            // assembly attribute keeps tests from running side by side.
            ControllerBase.Container = container;

            // A second, new controller must still get back the instance registered above, not
            // itself.
            Assert.Same(registered, new ScreenController().Resolve<IScreenController>());
        }

        [Fact]
        public void A_sent_message_reaches_the_handler_the_controller_registered()
        {
            var controller = new ScreenController();

            Messenger.Default.Send(Messages.CloseAllDocuments);
            // About is a Messages value the handler ignores. ExtraMessages is another type, so
            // Register<Messages> never receives it.
            Messenger.Default.Send(Messages.About);
            Messenger.Default.Send(ExtraMessages.UserProfile);

            Assert.Equal(Messages.CloseAllDocuments, Assert.Single(controller.Handled));
        }
    }
}
