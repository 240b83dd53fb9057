using System.ComponentModel;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace draveza.launcher
{
    public partial class MainWindow : Window
    {
        private IMain _main;

        public MainWindow()
        {
            InitializeComponent();
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
        }

        /// <summary>
        /// Must be called before the window is used; Window_OnClosing calls into _main.
        /// </summary>
        public void SetMain(IMain main)
        {
            _main = main;
            _main.Update(this);
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
        }

        /// <summary>
        /// Closing is neither cancelled nor awaited. The window closes once this handler reaches
        /// its first await.
        /// </summary>
        private async void Window_OnClosing(object sender, WindowClosingEventArgs e)
        {
            await _main.EnableTouch();
            await _main.StopServices();
        }
    }
}
