// Stand-in for the ReactiveUI.WPF package (not served here): ReactiveUI.ReactiveWindow<T>, with only what talreDex calls.
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Windows;

namespace ReactiveUI
{
    /// <summary>
    /// A Window that is the view of a view model: IViewFor for the bindings, ICanActivate so that
    /// WhenActivated runs while the window is loaded.
    /// </summary>
    public class ReactiveWindow<TViewModel> : Window, IViewFor<TViewModel>, ICanActivate
        where TViewModel : class
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel), typeof(TViewModel), typeof(ReactiveWindow<TViewModel>), new PropertyMetadata(null));

        public ReactiveWindow()
        {
            // Command state and bound values reach WPF on the window's own thread.
            RxApp.MainThreadScheduler = new SynchronizationContextScheduler(
                new System.Windows.Threading.DispatcherSynchronizationContext(Dispatcher));
        }

        public TViewModel ViewModel
        {
            get => (TViewModel)GetValue(ViewModelProperty);
            set => SetValue(ViewModelProperty, value);
        }

        object IViewFor.ViewModel
        {
            get => ViewModel;
            set => ViewModel = (TViewModel)value;
        }

        IObservable<System.Reactive.Unit> ICanActivate.Activated =>
            Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => Loaded += h, h => Loaded -= h)
                .Select(_ => System.Reactive.Unit.Default);

        IObservable<System.Reactive.Unit> ICanActivate.Deactivated =>
            Observable.FromEventPattern<RoutedEventHandler, RoutedEventArgs>(h => Unloaded += h, h => Unloaded -= h)
                .Select(_ => System.Reactive.Unit.Default);
    }
}
