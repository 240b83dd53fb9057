using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace draveza.supervisor
{
    /// <summary>
    /// The XAML wires the Closing event to Window_OnClosing, which calls the view model directly,
    /// so SetInterfaces must run before the window can close.
    /// </summary>
    public partial class SupervisorWindow: Window
    {
        private SupervisorViewModel _viewModel;

        public SupervisorWindow()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Window have been initialized
        /// </summary>
        protected override void OnInitialized()
        {
            // The window always starts minimized, so it first shows only in the taskbar.
            base.OnInitialized();
            
            // Minimized
            WindowState = WindowState.Minimized;
        }
        
        /// <summary>
        /// Setup interface
        /// </summary>
        /// <param name="viewModel">Interface view model</param>
        public void SetInterfaces(SupervisorViewModel viewModel)
        {
            // Save view model
            _viewModel = viewModel;
            
            // Set view model to data context
            DataContext = _viewModel;

            // Initialize view models
            _viewModel.Initialize();
        }

        /// <summary>
        /// Initializes the XAML components.
        /// </summary>
        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Window closing
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        private void Window_OnClosing(object? sender, WindowClosingEventArgs e)
        {
            // Close all
            _viewModel.Close();
        }
    }
}
