/*
 * Wires the app's services and view models into the MVVM Light container and exposes the view
 * models as properties that pages bind to. The constructor must run before any property is read,
 * because it installs the container as the service locator and registers the types. Each getter
 * then resolves its view model from that container, which builds constructor dependencies from the
 * registered services.
 */
using System.Diagnostics.CodeAnalysis;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using Web2Pdf.Portable.RestFul;
using Web2Pdf.WP78.Infrastructure.Alert;
using Web2Pdf.WP78.Infrastructure.Navigator;

namespace Web2Pdf.WP78.ViewModel
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", MessageId = "Web2Pdf.WP78.ViewModel", Justification = "This is a commun notation in MVVM apps")]
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            // Makes ServiceLocator.Current resolve from SimpleIoc.Default; without this, the
            // getters have no provider.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            SimpleIoc.Default.Register<IJsonResolver, JsonResolver>();
            SimpleIoc.Default.Register<IDialogsService, DialogsService>();
            SimpleIoc.Default.Register<IAppNavigator, AppNavigator>();
            SimpleIoc.Default.Register<RestClient>();
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<LoginViewModel>();
            SimpleIoc.Default.Register<PageViewModel>();
        }

        public MainViewModel Main
        {
            get
            {
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        public LoginViewModel Login
        {
            get { return ServiceLocator.Current.GetInstance<LoginViewModel>(); }
        }

        public PageViewModel Page
        {
            get
            {
                return ServiceLocator.Current.GetInstance<PageViewModel>();
            }
        }

        public static void Cleanup()
        {
        }
    }
}
