using System;
using System.Threading.Tasks;

namespace ServiceUI.Services.Navigation.Abstractions
{
    /// <summary>
    /// The workflow's page order, implemented by <see cref="BlazorNavigationHelper"/>.
    /// </summary>
    public interface INavigationHelper
    {
        string LastUri { get; }
        string CurrentUri { get; }
        Func<Task<bool>> OnBack { get; set; }
        bool KeepNextBackButtonHidden { get; set; }
        Task<string> GetNextStepUri(string stepCode = "Next");
    }
}
