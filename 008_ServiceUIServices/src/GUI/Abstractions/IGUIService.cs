using System.ComponentModel;

namespace ServiceUI.Services.GUI.Abstractions;

/// <summary>
/// Display settings shared by every session: the cursor and the currency format.
/// </summary>
public interface IGUIService : INotifyPropertyChanged
{
    string Cursor { get; set; }

    string GetFormattedAmount(decimal value);
}
